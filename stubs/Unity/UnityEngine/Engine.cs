// Stand-in for Unity's player: the scene, lifecycle messages, the player loop in simulated time
// (a fixed 1/50 s frame times Time.timeScale, never the wall clock), coroutines, Invoke by name,
// delayed Destroy and scene loading through builders that the host registers.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();

		internal static IEnumerable<GameObject> All()
		{
			var stack = new Stack<Transform>();
			for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				if (t.gameObject.destroyed) continue;
				yield return t.gameObject;
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
		}

		internal static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToArray())
				foreach (GameObject g in Subtree(c.gameObject)) yield return g;
		}

		internal static void SetInScene(GameObject go, bool inScene)
		{
			foreach (GameObject g in Subtree(go)) g.inScene = inScene;
		}

		/// Sends Awake/OnEnable or OnDisable to the objects whose active-in-hierarchy state changed.
		internal static void RefreshActivation(GameObject go)
		{
			foreach (GameObject g in Subtree(go).ToList())
			{
				bool now = g.activeInHierarchy;
				if (now == g.wasActive) continue;
				g.wasActive = now;
				foreach (Component c in g.components.ToArray())
				{
					if (!(c is Behaviour b) || c.destroyed) continue;
					if (now) Activate(b); else Deactivate(b, true);
				}
			}
		}

		internal static void Activate(Behaviour b)
		{
			if (!b.gameObject.activeInHierarchy) return;
			if (!b.awoken)
			{
				b.awoken = true;
				if (b is MonoBehaviour mb) Engine.Message(mb, "Awake");
			}
			if (b.enabled && !b.enableDispatched && b.gameObject.activeInHierarchy)
			{
				b.enableDispatched = true;
				if (b is MonoBehaviour mb) Engine.Message(mb, "OnEnable");
			}
		}

		internal static void Deactivate(Behaviour b, bool objectInactive)
		{
			if (b.enableDispatched)
			{
				b.enableDispatched = false;
				if (b is MonoBehaviour mb) Engine.Message(mb, "OnDisable");
			}
			if (objectInactive && b is MonoBehaviour m) Engine.StopCoroutines(m);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (GameObject g in Subtree(go).Reverse().ToList())
				{
					foreach (Component c in g.components.ToArray()) DestroyComponent(c);
					g.destroyed = true;
				}
				Transform p = go.transform.parent;
				if (p != null) p.children.Remove(go.transform); else roots.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform) DestroyNow(c.gameObject);
				else { DestroyComponent(c); c.gameObject.components.Remove(c); }
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is Behaviour b)
			{
				Deactivate(b, true);
				if (b.awoken && b is MonoBehaviour mb) Engine.Message(mb, "OnDestroy");
			}
			if (c is MonoBehaviour m) Engine.Unregister(m);
			c.destroyed = true;
		}

		/// Instantiate: copies the object with its children and components; references inside the copied
		/// hierarchy point at the copies, as Unity does for prefabs.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// A null or destroyed original gives a blank object here, or null when the original is
			// a component, while Unity's Instantiate throws an ArgumentException for such an
			// original.
			if (source == null || original.destroyed)
			{
				var blank = new GameObject("New Game Object") { instantiated = true };
				if (position.HasValue) blank.transform.position = position.Value;
				if (rotation.HasValue) blank.transform.rotation = rotation.Value;
				return original is Component ? null : blank;
			}
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.instantiated = true;
			foreach (var pair in map.ToList())
				if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
			copy.transform.localPosition = position ?? source.transform.localPosition;
			copy.transform.localRotation = rotation ?? source.transform.localRotation;
			copy.inScene = true;
			roots.Add(copy);
			SetInScene(copy, true);
			foreach (GameObject g in Subtree(copy)) g.wasActive = false;
			RefreshActivation(copy);
			if (original is Component oc) return map[oc];
			return copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name, false);
			map[src] = dst;
			dst.tag = src.tag;
			dst.activeSelfFlag = src.activeSelfFlag;
			Transform st = src.transform, dt = dst.transform;
			map[st] = dt;
			dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
			if (st is RectTransform sr && dt is RectTransform dr) { dr.sizeDelta = sr.sizeDelta; dr.anchoredPosition = sr.anchoredPosition; }
			if (parent != null) { ParentRaw(dt, parent); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.Attach(dst);
				dst.components.Add(n);
				if (n is Behaviour nb && c is Behaviour cb) nb.SetEnabledRaw(cb.enabled);
				if (n is MonoBehaviour mb) Engine.Register(mb);
				map[c] = n;
			}
			foreach (Transform child in st.children) CopyTree(child.gameObject, dt, map);
			return dst;
		}

		internal static void ParentRaw(Transform child, Transform parent)
		{
			child.parentT = parent;
			parent.children.Add(child);
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// This copies every instance field of the allowed types, including private
					// fields without SerializeField and nested lists or arrays of arrays. Unity
					// copies only public or SerializeField fields and skips nested collections.
					// Unity also copies Serializable classes and structs, which are left out here.
					if (f.IsInitOnly || !Serializable(f.FieldType)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Color32)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return false;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
			if (value is Array arr)
			{
				Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}

	/// The player: the host builds scenes through it and advances game time with Run.
	public static class Engine
	{
		public const float FrameTime = 0.02f;

		class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public Coroutine handle;
			public double resumeTime;
			public int resumeFrame;
			public Func<bool> waiting;
		}
		class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; }

		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> unstarted = new HashSet<MonoBehaviour>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> delayedDestroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
		static readonly List<Task> pending = new List<Task>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static string sceneToLoad;
		static double fixedAccumulator;

		/// Every exception a script threw (Unity logs them and goes on); tests read it.
		public static readonly List<Exception> Errors = new List<Exception>();
		public static string LoadedScene { get; private set; } = "";

		public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; }

		/// Clears the scene, the clock and the schedules (tests start each from here).
		public static void Reset()
		{
			foreach (GameObject root in Scene.roots.ToList()) Scene.DestroyNow(root);
			Scene.roots.Clear();
			behaviours.Clear(); unstarted.Clear(); routines.Clear(); invocations.Clear(); delayedDestroys.Clear();
			while (mainThread.TryDequeue(out _)) { }
			lock (pending) pending.Clear();
			Errors.Clear();
			sceneToLoad = null; fixedAccumulator = 0; LoadedScene = "";
			Time.Reset();
			Input.Clear();
			Application.Reset();
			Random.InitState(12345);
		}

		/// Builds a scene at once (the start of the game), or at the end of the frame when asked by a script.
		public static void LoadScene(string name)
		{
			foreach (GameObject root in Scene.roots.ToList())
				if (!root.keepOnLoad) Scene.DestroyNow(root);
			LoadedScene = name;
			Action builder;
			if (sceneBuilders.TryGetValue(name, out builder)) builder();
			else Debug.LogError("Scene '" + name + "' couldn't be loaded");
		}
		internal static void RequestScene(string name) { sceneToLoad = name; }

		/// A prefab asset: an object outside the scene that Instantiate copies.
		public static GameObject Prefab(string name) { return new GameObject(name, false); }

		/// The object at a '/'-separated path: the first name is looked up among the active objects, then
		/// among all; the rest are children. Missing ones are made as placeholders, as GameObject.Find does
		/// (null for a name a run-time list lacks).
		public static GameObject Path(string path)
		{
			string[] parts = path.Split('/');
			GameObject go = Scene.All().FirstOrDefault(g => g.activeInHierarchy && g.name == parts[0])
				?? Scene.All().FirstOrDefault(g => g.name == parts[0]) ?? new GameObject(parts[0]);
			for (int i = 1; i < parts.Length && go != null; i++) go = go.transform.FindChild(parts[i])?.gameObject;
			return go;
		}

		/// Every object of the scene, hidden ones too, depth first.
		public static IEnumerable<GameObject> SceneObjects() { return Scene.All(); }

		/// Runs an action on the player loop's thread in the next frame, after Start and before Update.
		public static void Post(Action action) { mainThread.Enqueue(action); }
		/// Network work the next frame waits for, so replies arrive in step with game time.
		public static void Track(Task task) { lock (pending) pending.Add(task); }
		/// Extra waits (e.g. websocket traffic) that must settle before a frame runs.
		public static Action BeforeFrame;

		public static void Frame()
		{
			Task[] tasks;
			lock (pending) { tasks = pending.ToArray(); pending.Clear(); }
			if (tasks.Length > 0) { try { Task.WaitAll(tasks, 15000); } catch (AggregateException) { } }
			BeforeFrame?.Invoke();

			Time.Advance();
			RunStarts();
			// Plug-in events (network replies, sign-in) are raised after Start and before Update.
			while (mainThread.TryDequeue(out Action a)) Safe(a);
			fixedAccumulator += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in Live()) Message(mb, "FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.deltaTime = frameDelta;
			}
			foreach (MonoBehaviour mb in Live()) Message(mb, "Update");
			RunRoutines();
			RunInvokes();
			foreach (MonoBehaviour mb in Live()) Message(mb, "LateUpdate");
			Input.EndFrame();
			EndOfFrame();
			PlayerPrefs.Flush();
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.enabled && mb.enableDispatched && mb.gameObject.activeInHierarchy && !unstarted.Contains(mb)) yield return mb;
		}

		static void RunStarts()
		{
			for (int guard = 0; guard < 100 && unstarted.Count > 0; guard++)
			{
				var ready = unstarted.Where(mb => !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy).ToList();
				if (ready.Count == 0) break;
				foreach (MonoBehaviour mb in behaviours.Where(ready.Contains).ToList())
				{
					unstarted.Remove(mb);
					object r = Message(mb, "Start");
					if (r is IEnumerator e) mb.StartCoroutine(e);
				}
			}
		}

		static void EndOfFrame()
		{
			for (int i = delayedDestroys.Count - 1; i >= 0; i--)
				if (delayedDestroys[i].Value <= Time.timeAsDouble) { delayedDestroys[i].Key.destroyPending = true; delayedDestroys.RemoveAt(i); }
			foreach (GameObject go in Scene.All().ToList())
			{
				if (go.destroyPending) { Scene.DestroyNow(go); continue; }
				foreach (Component c in go.components.ToArray()) if (c.destroyPending) Scene.DestroyNow(c);
			}
			if (sceneToLoad != null)
			{
				string name = sceneToLoad; sceneToLoad = null;
				LoadScene(name);
			}
		}

		internal static void DestroyLater(Object obj, float t) { delayedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + t)); }

		internal static void Register(MonoBehaviour mb) { behaviours.Add(mb); unstarted.Add(mb); }
		internal static void Unregister(MonoBehaviour mb)
		{
			behaviours.Remove(mb); unstarted.Remove(mb);
			StopCoroutines(mb);
			invocations.RemoveAll(i => i.owner == (object)mb);
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> cache;
			if (!methodCache.TryGetValue(type, out cache)) methodCache[type] = cache = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (cache.TryGetValue(name, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			cache[name] = m;
			return m;
		}

		/// Calls a message (Awake, Update, OnCollisionEnter, SendMessage's ...) if the script declares it.
		internal static object Message(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Fail(e.InnerException); return null; }
		}

		static void Safe(Action a) { try { a(); } catch (Exception e) { Fail(e); } }
		internal static void Fail(Exception e)
		{
			Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Routine { owner = owner, handle = new Coroutine() };
			r.stack.Push(routine);
			routines.Add(r);
			Step(r);
			return r.handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in routines.Where(x => x.owner == (object)owner).ToList()) { r.handle.done = true; routines.Remove(r); }
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToList())
			{
				if (!routines.Contains(r)) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); r.handle.done = true; continue; }
				if (Time.frameCount < r.resumeFrame || Time.timeAsDouble < r.resumeTime) continue;
				if (r.waiting != null && r.waiting()) continue;
				Step(r);
			}
		}

		/// Runs a coroutine up to its next yield and records what it waits for.
		static void Step(Routine r)
		{
			r.waiting = null; r.resumeTime = 0;
			while (r.stack.Count > 0)
			{
				IEnumerator e = r.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Fail(ex); more = false; r.stack.Clear(); }
				if (!more) { if (r.stack.Count > 0) r.stack.Pop(); continue; }
				object y = e.Current;
				r.resumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds w) r.resumeTime = Time.timeAsDouble + w.seconds;
				else if (y is CustomYieldInstruction cy) r.waiting = () => cy.keepWaiting;
				else if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
				else if (y is Coroutine c) r.waiting = () => !c.done;
				return;
			}
			r.handle.done = true;
			routines.Remove(r);
		}

		// ---- Invoke by name ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
		{
			invocations.Add(new Invocation { owner = owner, method = method, due = Time.timeAsDouble + delay, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invocations.RemoveAll(i => i.owner == (object)owner && i.method == method);
		}

		static void RunInvokes()
		{
			for (int guard = 0; guard < 1000; guard++)
			{
				Invocation next = invocations.Where(i => i.due <= Time.timeAsDouble + 1e-9).OrderBy(i => i.due).FirstOrDefault();
				if (next == null) return;
				if (next.rate > 0) next.due += next.rate; else invocations.Remove(next);
				if (next.owner.destroyed) { invocations.Remove(next); continue; }
				MethodInfo m = FindMethod(next.owner.GetType(), next.method);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + next.owner.GetType().Name + "." + next.method + " couldn't be called."); invocations.Remove(next); continue; }
				try { m.Invoke(next.owner, null); }
				catch (TargetInvocationException e) { Fail(e.InnerException); }
			}
		}
	}

	public sealed class Coroutine { internal bool done; }
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
	}
}
