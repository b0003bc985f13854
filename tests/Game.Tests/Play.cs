using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 테스트 도우미: 엔진은 정적 상태라 테스트는 하나씩, 새 PlayerPrefs 파일로 시작한다.
static class Play
{
	public static string Prefs;

	/// Starts the main scene as the host does; prefs keeps the save of an earlier start.
	public static void Start(string prefs = null)
	{
		Engine.Reset();
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
		PlayerPrefs.UseFile(Prefs);
		Social.SignOut();
		Scenes.Register();
		Engine.LoadScene("main");
		Engine.Frame();
	}

	/// Runs host commands, returning what they printed.
	public static string Do(params string[] commands)
	{
		var output = new StringWriter();
		foreach (string c in commands) Commands.Execute(c, output);
		Assert.Empty(Engine.Errors);
		return output.ToString();
	}

	public static Script__GameManager GM { get { return GameObject.Find("GameManager").GetComponent<Script__GameManager>(); } }
	public static string Text(string path) { return Engine.Path(path).GetComponent<UnityEngine.UI.Text>().text; }
	public static string[] Texts(string path)
	{
		var texts = new System.Collections.Generic.List<string>();
		GameObject under = Engine.Path(path);
		foreach (GameObject go in Engine.SceneObjects())
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.gameObject == under && go.TryGetComponent(out UnityEngine.UI.Text text)) { texts.Add(text.text); break; }
		return texts.ToArray();
	}
	public static bool Active(string path) { return Engine.Path(path).activeInHierarchy; }
}
