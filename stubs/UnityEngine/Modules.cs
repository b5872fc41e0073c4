// Stand-in for the engine's static modules: Time, Application, PlayerPrefs, Resources, Debug, Input,
// Screen, SystemInfo, Physics (no simulation), Gizmos, Graphics (draws nothing), lightmaps, the
// attributes and enums the scripts use, and the small host-only surface (EngineHost).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum ForceMode { Impulse }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }
	public enum QueueMode { CompleteOthers }
	public enum HideFlags { HideAndDontSave = 13 }
	public enum LogType { Error, Warning, Log, Exception }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { Android }
	public enum SystemLanguage { English, Japanese, Portuguese }
	/// <summary>
	/// Members here number 0, 1, 2 and so on, unlike Unity's KeyCode, where each key has its own
	/// fixed code (Space is 32, for example), so a cast between an int and a key gives other
	/// results.
	/// </summary>
	public enum KeyCode { Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow, A, S }

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.s_Time; } }
		public static float deltaTime { get { return (float)Engine.s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		public static int frameCount { get { return Engine.s_FrameCount; } }

		public static float timeScale
		{
			get { return Engine.s_TimeScale; }
			set { Engine.s_TimeScale = Math.Max(0f, value); }
		}
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.s_PendingLevel = name; }

		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < Engine.s_Scenes.Count) Engine.s_PendingLevel = Engine.s_Scenes[index].Key;
			else Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
		}

		public static string loadedLevelName { get { return Engine.s_LoadedLevelName; } }
		public static RuntimePlatform platform { get { return EngineHost.platform; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.systemLanguage; } }
		public static NetworkReachability internetReachability { get { return EngineHost.internetReachability; } }
		/// <summary>
		/// On Android, the default platform here, Unity returns a location inside the packaged app
		/// that File cannot read, while this stub always gives a plain folder under dataRoot.
		/// </summary>
		public static string streamingAssetsPath { get { return Path.Combine(EngineHost.dataRoot, "StreamingAssets"); } }

		public static void Quit()
		{
			// Quit writes a log line and only sets a flag for the host to read; Unity's
			// Application.Quit writes nothing to the log.
			Debug.Log("Application.Quit");
			EngineHost.quitRequested = true;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null) Load();
				return s_Values;
			}
		}

		internal static void Load()
		{
			s_Values = new Dictionary<string, object>();
			string file = EngineHost.prefsFile;
			if (file == null || !File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]);
				if (p[0] == "i") s_Values[key] = int.Parse(p[2]);
				else s_Values[key] = Unescape(p[2]);
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length) { i++; b.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]); }
				else b.Append(s[i]);
			}
			return b.ToString();
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		/// <summary>
		/// Values reach disk only through this call, and only when the host has set prefsFile;
		/// Unity also writes PlayerPrefs to its own platform storage on quit without an explicit
		/// Save.
		/// </summary>
		public static void Save()
		{
			string file = EngineHost.prefsFile;
			if (file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> e in Values)
			{
				lines.Add((e.Value is int ? "i" : "s") + "\t" + Escape(e.Key) + "\t" + Escape(e.Value.ToString()));
			}
			File.WriteAllLines(file, lines);
		}

		internal static void Reset() { s_Values = null; }
		internal static Dictionary<string, object> All() { return new Dictionary<string, object>(Values); }
	}

	public static class Resources
	{
		static readonly string[] TextExtensions = { ".txt", ".xml", ".bytes", ".json", ".csv" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>Registered assets and prefabs, else text files under Resources/; a missing asset is null.</summary>
		public static Object Load(string path, Type type)
		{
			Object asset = EngineHost.Asset(path);
			if (asset != null && type.IsInstanceOfType(asset)) return asset;
			GameObject prefab = EngineHost.Prefab(path);
			if (prefab != null && type.IsAssignableFrom(typeof(GameObject))) return prefab;
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			foreach (string ext in TextExtensions)
			{
				string file = Path.Combine(EngineHost.dataRoot, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file), Path.GetFileName(path));
			}
			return null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Write(LogType.Log, message); }
		/// <summary>
		/// The context is ignored here; in Unity it links the console entry to that object.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { EngineHost.Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { EngineHost.Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { EngineHost.Write(LogType.Exception, e); }
	}

	public static class Input
	{
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Next = new HashSet<KeyCode>();

		internal static void Press(KeyCode key) { s_Next.Add(key); }

		internal static void BeginFrame()
		{
			s_Down = s_Next;
			s_Next = new HashSet<KeyCode>();
		}

		internal static void EndFrame() { s_Down.Clear(); }

		/// <summary>A key pressed by the host stays down for exactly one frame.</summary>
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		/// <summary>
		/// GetKey reads the same one-frame set as GetKeyDown, so it is true only in the frame after
		/// a press, unlike Unity, where GetKey stays true for every frame the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return s_Down.Contains(key); }
	}

	public static class Screen
	{
		public static int width { get { return EngineHost.screenWidth; } }
		public static int height { get { return EngineHost.screenHeight; } }
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects { get { return EngineHost.supportsImageEffects; } }
	}

	/// <summary>No simulation: contacts come from the host; rays hit nothing.</summary>
	public static class Physics
	{
		public static void IgnoreCollision(Collider collider1, Collider collider2) { }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return false; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}

	/// <summary>Draws nothing; counts the blits so a caller can see that an effect ran.</summary>
	public static class Graphics
	{
		internal static int s_Blits;
		public static void Blit(Texture source, RenderTexture dest, Material mat) { s_Blits++; }
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}

	/// <summary>
	/// Host-only surface for the example and the tests (nothing in the game calls it): scene builders,
	/// prefabs, running frames, pressing keys, the machine's settings and the log.
	/// </summary>
	public static class EngineHost
	{
		public static string dataRoot = Directory.GetCurrentDirectory();
		public static string prefsFile;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool supportsImageEffects = true;
		public static int screenWidth = 1280, screenHeight = 720;
		public static bool quitRequested;
		public static Action<LogType, string> log = (type, text) => Console.WriteLine(text);
		public static List<string> errors = new List<string>();

		static Dictionary<string, Func<GameObject>> s_PrefabBuilders = new Dictionary<string, Func<GameObject>>();
		static Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

		internal static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			if (type == LogType.Exception)
			{
				Exception e = (Exception)message;
				text = "Exception: " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim();
			}
			else if (type == LogType.Error) text = "Error: " + text;
			else if (type == LogType.Warning) text = "Warning: " + text;
			if (type == LogType.Error || type == LogType.Exception) errors.Add(text);
			log(type, text);
		}

		/// <summary>Forgets every object, scene, prefab, pref, key and clock value.</summary>
		public static void Reset()
		{
			Engine.ResetAll();
			s_PrefabBuilders.Clear();
			s_Prefabs.Clear();
			s_Assets.Clear();
			PlayerPrefs.Reset();
			Input.BeginFrame();
			Input.EndFrame();
			LightmapSettings.lightmaps = new LightmapData[0];
			Random.seed = 0;
			Graphics.s_Blits = 0;
			quitRequested = false;
			errors.Clear();
		}

		public static void RegisterScene(string name, Action build) { Engine.s_Scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static void RegisterPrefab(string path, Func<GameObject> build) { s_PrefabBuilders[path] = build; }
		public static void RegisterAsset(string path, Object asset) { s_Assets[path] = asset; }
		/// <summary>The Starts a frame runs first, for a tap or contact handled between frames.</summary>
		public static void RunStarts() { Engine.RunStarts(); }

		/// <summary>Builds objects as assets: outside the scene, with no lifecycle calls.</summary>
		public static GameObject BuildAsset(Func<GameObject> build)
		{
			Engine.Mode saved = Engine.mode;
			Engine.mode = Engine.Mode.Asset;
			try { return build(); }
			finally { Engine.mode = saved; }
		}

		internal static Object Asset(string path)
		{
			Object asset;
			return s_Assets.TryGetValue(path, out asset) ? asset : null;
		}

		internal static GameObject Prefab(string path)
		{
			GameObject go;
			if (s_Prefabs.TryGetValue(path, out go)) return go;
			Func<GameObject> build;
			if (!s_PrefabBuilders.TryGetValue(path, out build)) return null;
			return s_Prefabs[path] = BuildAsset(build);
		}

		/// <summary>Builds a scene's objects the way a level load does: lifecycle calls after the build.</summary>
		public static void Build(Action build)
		{
			Engine.BeginHold();
			try { build(); }
			finally { Engine.EndHold(); }
		}

		public static void LoadLevelNow(string name)
		{
			Engine.s_PendingLevel = name;
			Engine.DoLoadLevel();
		}

		public static void RunFrame()
		{
			Input.BeginFrame();
			Engine.Frame();
		}

		public static void RunFrames(int n) { for (int i = 0; i < n && !quitRequested; i++) RunFrame(); }

		/// <summary>Runs frames until this much game time has passed (or 3000 frames while time is stopped).</summary>
		public static void RunSeconds(float seconds)
		{
			double end = Engine.s_Time + seconds - 1e-6;
			for (int i = 0; Engine.s_Time < end && i < 3000 && !quitRequested; i++) RunFrame();
		}

		public static void PressKey(KeyCode key) { Input.Press(key); }

		/// <summary>A scene object by name or path a/b/c, inactive ones included.</summary>
		public static GameObject Find(string path) { return Engine.FindPath(path, false); }

		public static Dictionary<string, object> Prefs() { return PlayerPrefs.All(); }
		public static int blitCount { get { return Graphics.s_Blits; } }

		/// <summary>Calls a script method the way the engine does (trigger contacts, clicks).</summary>
		public static bool Call(MonoBehaviour target, string method, object value) { return Engine.Call(target, method, value, true); }
	}
}
