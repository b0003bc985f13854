// Stand-in for UnityEngine's platform services: Time (simulated), Debug, Application, Screen, Input,
// PlayerPrefs (kept in a file), and the plain components the scripts touch (audio, animator,
// renderer, camera, terrain) that keep what is set and play or draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeAsDouble;
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)timeAsDouble; } }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
		public static int frameCount { get; private set; }
		internal static void Advance()
		{
			frameCount++;
			deltaTime = Engine.FrameTime * timeScale;
			timeAsDouble += deltaTime;
		}
		internal static void Reset() { timeAsDouble = 0; deltaTime = 0; timeScale = 1f; frameCount = 0; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) { Application.Emit(Convert.ToString(message), LogType.Log); }
		public static void LogWarning(object message) { Application.Emit(Convert.ToString(message), LogType.Warning); }
		public static void LogError(object message) { Application.Emit(Convert.ToString(message), LogType.Error); }
		/// Also kept in Engine.Errors, where tests look for them.
		public static void LogException(Exception exception)
		{
			Engine.Errors.Add(exception);
			Application.Emit(exception.ToString(), LogType.Exception);
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>
		/// Passes an empty stack trace, where Unity hands the listener the stack trace text.
		/// </summary>
		internal static void Emit(string message, LogType type) { logMessageReceived?.Invoke(message, "", type); }

		public static int targetFrameRate { get; set; } = -1;
		/// Set by Quit; the host stops when it sees it.
		public static bool quitRequested { get; private set; }
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// Only logs in this stub; Unity opens the address in the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		internal static void Reset() { quitRequested = false; targetFrameRate = -1; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// Touches and keys come from the host's typed commands, one frame at a time.
	public static class Input
	{
		static readonly List<Touch[]> touchFrames = new List<Touch[]>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static Touch[] Current { get { return touchFrames.Count > 0 ? touchFrames[0] : new Touch[0]; } }
		public static int touchCount { get { return Current.Length; } }
		public static Touch[] touches { get { return Current; } }
		public static Touch GetTouch(int index) { return Current[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		/// A tap: the finger goes down on the next frame and comes up on the one after.
		public static void Tap(Vector2 position)
		{
			touchFrames.Add(new[] { new Touch { fingerId = 0, position = position, phase = TouchPhase.Began } });
			touchFrames.Add(new[] { new Touch { fingerId = 0, position = position, phase = TouchPhase.Ended } });
		}
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		internal static void EndFrame()
		{
			if (touchFrames.Count > 0) touchFrames.RemoveAt(0);
			keysDown.Clear();
		}
		internal static void Clear() { touchFrames.Clear(); keysDown.Clear(); }
	}

	/// Saved in a JSON file: the setting PLAYERPREFS names it, else it lies in the user's home.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string path;
		static bool dirty;

		public static string FilePath
		{
			get { return path ?? (path = Environment.GetEnvironmentVariable("PLAYERPREFS") is string p && p.Length > 0 ? p : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs.json")); }
		}
		/// Points PlayerPrefs at another file and loads it (tests use a fresh one).
		public static void UseFile(string file) { path = file; values = null; dirty = false; }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
				{
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
						foreach (JsonProperty p in doc.RootElement.EnumerateObject())
						{
							if (p.Value.ValueKind == JsonValueKind.String) values[p.Name] = p.Value.GetString();
							else values[p.Name] = p.Value.GetInt32();
						}
				}
				return values;
			}
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; dirty = true; }
		public static void SetInt(string key, int value) { Values[key] = value; dirty = true; }
		public static void DeleteKey(string key) { dirty |= Values.Remove(key); }
		public static void Save() { dirty = true; Flush(); }

		internal static void Flush()
		{
			if (!dirty) return;
			dirty = false;
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}
	}

	/// <summary>
	/// Every clip reports one second unless length is set, where Unity reports the clip's actual
	/// length.
	/// </summary>
	public class AudioClip : Object { public float length = 1f; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
	}

	public static class AudioListener
	{
		public static bool pause { get; set; }
	}

	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	/// Keeps its parameters; plays nothing.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public readonly List<string> triggers = new List<string>();
		public AnimatorUpdateMode updateMode;
		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetBool(string name, bool value) { bools[name] = value; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader in this stub, unlike Unity, which returns null for a shader
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	}

	/// Draws nothing; keeps its material.
	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
		/// <summary>
		/// Both properties share one Material here; in Unity, material gives a per-renderer copy of
		/// sharedMaterial, so changing it leaves other renderers alone.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { mat = value; } }
	}
	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault() ?? GameObject.Find("Main Camera");
				// Never null in this stub: with no MainCamera tag, Find makes a "Main Camera"
				// placeholder and GetComponent adds a Camera. Unity returns null when no enabled
				// camera has that tag.
				return go.GetComponent<Camera>();
			}
		}
		/// Screen points are world x and y; the ray looks along +z from in front of the scene.
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, -1000f), Vector3.forward); }
	}

	public class TerrainData : Object { }
	public class Terrain : Behaviour
	{
		/// <summary>
		/// Ignores the terrain data, where Unity assigns it to the new Terrain and also adds a
		/// TerrainCollider.
		/// </summary>
		public static GameObject CreateTerrainGameObject(TerrainData assignTerrain)
		{
			var go = new GameObject("Terrain");
			go.AddComponent<Terrain>();
			return go;
		}
	}

	public static class RectTransformUtility
	{
		/// With no camera (an overlay canvas) the screen point is taken relative to the rectangle's position.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
			localPoint = new Vector2(local.x, local.y);
			return true;
		}
	}
}
