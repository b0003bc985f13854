/*
 * Drives the game without a player, from text commands. Execute wraps Run, which splits a line
 * into a verb and its remainder and turns each verb into a simulated input. Most verbs then
 * advance the engine through Frames so their effect shows up. Frames steps Engine.Frame and prints
 * each newly active floating message or push notice once, using the shared echoed set. Call finds
 * a public method by reflection across the active scene scripts. Click replays the pointer
 * sequence a real press sends, and Show prints a subtree of objects with their visible state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// 입력된 명령 한 줄: 플레이어가 누르고 기다리는 것을 대신한다.
public static class Commands
{
	/// <summary>
	/// Holds the objects whose text was already printed, so Add returning false suppresses a repeat
	/// echo. Destroyed entries are removed every frame so the set keeps no dead references.
	/// </summary>
	static readonly HashSet<GameObject> echoed = new HashSet<GameObject>();

	/// Runs one command line; false when the host should stop. A script's exception is logged, as Unity does.
	public static bool Execute(string line, TextWriter output)
	{
		try { return Run(line, output); }
		catch (Exception e)
		{
			// Methods reached through reflection wrap their exceptions in
			// TargetInvocationException, so the inner exception is unwrapped to log the script's
			// own error.
			UnityEngine.Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
			// Returning true keeps the host reading lines after a failed command.
			return true;
		}
	}

	static bool Run(string line, TextWriter output)
	{
		// The line is split into at most two pieces, so the remainder keeps its own spaces. For
		// example, "type Canvas/X hello world" gives "type" and "Canvas/X hello world".
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "wait":
				// Seconds are rounded to a whole number of frames. With a frame time of 0.02 s,
				// "wait 1.5" runs 75 frames.
				Frames((int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameTime), output);
				break;
			case "call":
				// The first word is the method name, and everything after the first space becomes
				// one argument string. With no space the argument is null, so only parameterless
				// methods can match.
				Call(rest.Split(new[] { ' ' }, 2)[0], rest.Contains(' ') ? rest.Substring(rest.IndexOf(' ') + 1) : null);
				Frames(1, output);
				break;
			case "click":
				{
					string[] a = rest.Split(' ');
					GameObject go = Engine.Path(a[0]);
					// Three words are "path x y", an explicit screen point. Two words are "path
					// seconds", a held press at the object's position. One word clicks at the
					// object's position.
					Vector2 at = a.Length > 2 ? new Vector2(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture)) : (Vector2)go.transform.position;
					Click(go, a.Length == 2 ? float.Parse(a[1], CultureInfo.InvariantCulture) : 0f, at, output);
					Frames(1, output);
					break;
				}
			case "type":
				{
					string[] a = rest.Split(new[] { ' ' }, 2);
					GameObject go = Engine.Path(a[0]);
					string text = a.Length > 1 ? a[1] : "";
					// Sets the InputField when there is one, and otherwise writes the Text
					// component directly.
					if (go.TryGetComponent(out InputField input)) input.text = text; else go.GetComponent<Text>().text = text;
					Frames(1, output);
					break;
				}
			case "toggle":
				{
					string[] a = rest.Split(' ');
					// Any second word other than "on", or no second word, turns the toggle off.
					Engine.Path(a[0]).GetComponent<Toggle>().isOn = a.Length > 1 && a[1] == "on";
					Frames(1, output);
					break;
				}
			case "tap":
				{
					string[] a = rest.Split(' ');
					Input.Tap(new Vector2(float.Parse(a[0], CultureInfo.InvariantCulture), float.Parse(a[1], CultureInfo.InvariantCulture)));
					Frames(2, output);
					break;
				}
			case "key":
				// The key name must match a KeyCode member exactly; Enum.Parse throws otherwise,
				// and Execute logs the error.
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
				Frames(1, output);
				break;
			case "show":
				// A path that resolves to null prints "none" instead of failing inside Show.
				if (Engine.Path(rest) == null) output.WriteLine(rest + ": none");
				else Show(Engine.Path(rest), 0, output);
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("unknown command: " + words[0] + " (wait, call, click, type, toggle, tap, key, show, quit)");
				break;
		}
		// Also stops the host when a script requested quit during the frames just run.
		return !Application.quitRequested;
	}

	/// Runs frames, printing each floating message (PANEL_MESSAGE) and notice (PUSH_NOTICE) once.
	static void Frames(int count, TextWriter output)
	{
		// The loop ends early once quit is requested, so a long wait stops at the frame that asked
		// to quit.
		for (int i = 0; i < count && !Application.quitRequested; i++)
		{
			Engine.Frame();
			echoed.RemoveWhere(go => go == null);
			foreach (GameObject go in Engine.SceneObjects())
			{
				// Any direct child of an object named PANEL_MESSAGE counts as a floating message.
				// Notices are matched by their own name, which Script__Websocket gives each notice
				// it creates.
				bool message = go.transform.parent != null && go.transform.parent.name == "PANEL_MESSAGE";
				if ((message || go.name == "PUSH_NOTICE") && go.activeInHierarchy && echoed.Add(go))
				{
					// A notice carries its text on a child named Text, while a message carries it
					// on itself.
					Text text = go.name == "PUSH_NOTICE" ? go.transform.FindChild("Text").GetComponent<Text>() : go.GetComponent<Text>();
					output.WriteLine((message ? "» " : "notice: ") + text.text);
				}
			}
		}
	}

	/// What a button wired in the scene does: a public method of the scene's scripts, GameManager's first.
	static void Call(string method, string arg)
	{
		// Only scripts on active objects are searched. The stable OrderBy puts Script__GameManager
		// first, so its method wins when several scripts share the name, and the rest keep scene
		// order.
		IEnumerable<MonoBehaviour> scripts = Engine.SceneObjects().Where(g => g.activeInHierarchy)
			.SelectMany(g => g.GetComponents<MonoBehaviour>())
			.OrderBy(s => s is Script__GameManager ? 0 : 1);
		foreach (MonoBehaviour script in scripts)
		{
			// Candidates are told apart only by parameter count: zero with no argument, one with
			// an argument. The first match in GetMethods order is taken.
			MethodInfo m = script.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
			if (m == null) continue;
			// A null argument array is what Invoke expects for a parameterless method.
			object[] args = arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
			m.Invoke(script, args);
			return;
		}
		UnityEngine.Debug.LogError("no script in the scene has a public method " + method);
	}

	static object Convert(string arg, Type type)
	{
		// A GameObject parameter is given as a scene path.
		if (type == typeof(GameObject)) return Engine.Path(arg);
		// Bools accept "true", "on" or "1", and anything else is false. Other types use ChangeType
		// with the invariant culture, so "0.5" parses the same in any locale; a failed conversion
		// throws and is logged by Execute.
		if (type == typeof(bool)) return arg == "true" || arg == "on" || arg == "1";
		return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
	}

	/// A press on the object at a screen point: pointer down (held for the given seconds), up, then click.
	static void Click(GameObject go, float holdSeconds, Vector2 at, TextWriter output)
	{
		// The event data names the object as both selected and pressed, at the given screen point.
		var data = new PointerEventData(EventSystem.current) { selectedObject = go, pointerPress = go, position = at };
		// trigger stays null when there is no EventTrigger, and Fire then does nothing.
		go.TryGetComponent(out EventTrigger trigger);
		Fire(trigger, EventTriggerType.PointerDown, data);
		foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
		// With a hold time, frames run between pointer down and pointer up, so scripts that react
		// to a held press get time to run.
		if (holdSeconds > 0) Frames((int)Math.Round(holdSeconds / Engine.FrameTime), output);
		foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
		Fire(trigger, EventTriggerType.PointerUp, data);
		Fire(trigger, EventTriggerType.PointerClick, data);
		// Toggle and Button are driven directly, and only when interactable. A toggle flips its
		// current state.
		if (go.TryGetComponent(out Toggle toggle) && toggle.interactable) toggle.isOn = !toggle.isOn;
		if (go.TryGetComponent(out Button button) && button.interactable) button.onClick.Invoke();
	}

	static void Fire(EventTrigger trigger, EventTriggerType type, BaseEventData data)
	{
		if (trigger == null) return;
		// ToList copies the entries, so a callback that edits the trigger list does not break the
		// enumeration.
		foreach (EventTrigger.Entry entry in trigger.triggers.ToList())
			if (entry.eventID == type) entry.callback.Invoke(data);
	}

	/// The texts and active state at and under the object.
	public static void Show(GameObject go, int depth, TextWriter output)
	{
		// Each depth level indents by two spaces.
		var line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
		if (!go.activeSelf) line.Append(" (hidden)");
		if (go.TryGetComponent(out Text text)) line.Append(" \"").Append(text.text).Append('"');
		if (go.TryGetComponent(out InputField input)) line.Append(" [input \"").Append(input.text).Append("\"]");
		if (go.TryGetComponent(out Toggle toggle)) line.Append(toggle.isOn ? " [on]" : " [off]");
		// An Image is reported only when partly filled, with up to three decimals. For example, a
		// fill of 0.25 prints "[fill 0.25]".
		if (go.TryGetComponent(out Image image) && image.fillAmount < 1f) line.Append(" [fill ").Append(image.fillAmount.ToString("0.###", CultureInfo.InvariantCulture)).Append(']');
		if (go.TryGetComponent(out EnergyBar bar)) line.Append(" [bar ").Append(bar.valueCurrent).Append('/').Append(bar.valueMax).Append(']');
		if (go.TryGetComponent(out Button button) && !button.interactable) line.Append(" [disabled]");
		// Multiplayer map markers also print their local position.
		if (go.CompareTag("MULTI_PLAYER") || go.CompareTag("MULTI_ENEMY")) line.Append(" at ").Append(go.transform.localPosition);
		output.WriteLine(line);
		// Recurses into every child, including inactive ones, which show as "(hidden)" because the
		// check uses activeSelf.
		for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1, output);
	}
}
