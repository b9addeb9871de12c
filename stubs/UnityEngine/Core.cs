// Stand-in for the Unity engine (UnityEngine): Time, Debug, Application, Screen, PlayerPrefs,
// JsonUtility, Resources and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	/// <summary>Game time, advanced by the host frame by frame (not the wall clock).</summary>
	public static class Time
	{
		static float s_TimeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Here this is the sum of the frame times fed by the host, so it stands still between
		/// steps; Unity reads a real clock that keeps running.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time; } }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale
		{
			get { return s_TimeScale; }
			set { if (value < 0) throw new ArgumentException("Time.timeScale can't be negative"); s_TimeScale = value; }
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * s_TimeScale;
			time += deltaTime;
		}
		internal static void Reset() { time = deltaTime = unscaledDeltaTime = unscaledTime = 0; frameCount = 0; s_TimeScale = 1f; }
	}

	/// <summary>Prints each message to standard output, one line each, with its level.</summary>
	public static class Debug
	{
		/// <summary>
		/// Always false in this stub; Unity returns true in the Editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		internal static int ExceptionCount;

		static void Write(string level, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine("[" + level + "] " + text.Replace("\r", "").Replace("\n", " | "));
		}
		public static void Log(object message) { Write("Log", message); }
		/// <summary>
		/// The context object is ignored here and in the other context overloads; Unity uses it to
		/// select that object in the Editor when the console message is clicked.
		/// </summary>
		public static void Log(object message, Object context) { Write("Log", message); }
		public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args)); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarning(object message, Object context) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { ExceptionCount++; Write("Exception", e.GetType().Name + ": " + e.Message + " " + e.StackTrace); }
		/// <summary>
		/// These draw nothing in this stub, as do the other DrawRay and DrawLine overloads; in
		/// Unity they show lines in the Editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Spanish = 34, Unknown = 42 }

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "save");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		/// <summary>
		/// This and the following flags and systemLanguage are fixed in this stub, so game code
		/// always takes its Android, non-editor, mobile and English branches; Unity reports the
		/// device that is actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static string bundleIdentifier { get { return "local.game"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get { return Runtime.CurrentScene; } }
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }

		/// <summary>Writes the (blank) frame as a PNG in the data folder.</summary>
		public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
		public static void CaptureScreenshot(string filename, int superSize)
		{
			int factor = Math.Max(1, superSize);
			Texture2D frame = new Texture2D(Screen.width * factor, Screen.height * factor);
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), frame.EncodeToPNG());
		}
		/// <summary>
		/// Only prints the URL; Unity opens it in the system browser or the handler for that link.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
		public static void Quit() { Host.Quit(); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable fields in this stub; in Unity, Screen.width and Screen.height are
		/// read-only properties that give the current resolution.
		/// </summary>
		public static int width = 1080;
		public static int height = 1920;
		public static float dpi = 420;
		public static bool fullScreen = true;
		public static int sleepTimeout;
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
		public static int antiAliasing;
		static int s_Level = 2;
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() { return s_Level; }
		public static void SetQualityLevel(int index) { s_Level = index; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = index; }
	}

	/// <summary>Kept in a file of the data folder (GAME_DATA_PATH), written at each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static string s_Path;

		static Dictionary<string, object> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				if (s_Values == null || s_Path != path)
				{
					s_Path = path;
					s_Values = new Dictionary<string, object>();
					if (File.Exists(path))
					{
						foreach (KeyValuePair<string, Newtonsoft.Json.Linq.JToken> kv in JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(File.ReadAllText(path), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }))
						{
							Newtonsoft.Json.Linq.JToken v = kv.Value;
							s_Values[kv.Key] = v.Type == Newtonsoft.Json.Linq.JTokenType.Integer ? (object)v.ToObject<int>()
								: v.Type == Newtonsoft.Json.Linq.JTokenType.Float ? (object)v.ToObject<float>() : v.ToObject<string>();
						}
					}
				}
				return s_Values;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}
		static void Set(string key, object value) { Values[key] = value; Save(); }

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save() { File.WriteAllText(s_Path ?? Path.Combine(Application.persistentDataPath, "playerprefs.json"), JsonConvert.SerializeObject(Values, Formatting.Indented)); }
		internal static void Forget() { s_Values = null; }
	}

	/// <summary>Writes and reads the public and [SerializeField] fields, as Unity's serializer does.</summary>
	public static class JsonUtility
	{
		class FieldsOnly : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				return Runtime.SerializedFields(objectType).Cast<MemberInfo>().ToList();
			}
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				return p;
			}
		}
		static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
		}
		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			try { return JsonConvert.DeserializeObject(json, type, s_Settings); }
			catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings); }
	}

	/// <summary>Returns what the host registered under a path, else null.</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Func<Object>> Builders = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object o;
			if (s_Loaded.TryGetValue(path, out o) && o != null) return o;
			Func<Object> build;
			if (!Builders.TryGetValue(path, out build)) return null;
			bool saved = Runtime.BuildingAsset;
			Runtime.BuildingAsset = true;
			try { o = build(); }
			finally { Runtime.BuildingAsset = saved; }
			o.m_IsAsset = true;
			if (string.IsNullOrEmpty(o.name)) o.name = path.Substring(path.LastIndexOf('/') + 1);
			s_Loaded[path] = o;
			return o;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			if (o == null || type.IsInstanceOfType(o)) return o;
			GameObject go = o as GameObject;
			return go != null ? go.GetComponent(type) : null;
		}
		internal static void Forget() { s_Loaded.Clear(); }
	}

	public class AsyncOperation
	{
		/// <summary>
		/// Fixed at done with full progress; in Unity these change over the frames of an
		/// asynchronous load, and isDone and progress are read-only.
		/// </summary>
		public bool isDone = true;
		public float progress = 1f;
		public bool allowSceneActivation = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	public static class SceneManager
	{
		internal static readonly List<string> BuildOrder = new List<string>();

		/// <summary>The scene is built through the host at the end of the frame, as Unity does.</summary>
		public static void LoadScene(string sceneName) { Runtime.PendingScene = sceneName; if (!Runtime.InFrame) Runtime.LoadSceneNow(); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(BuildOrder[sceneBuildIndex]); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
		public static Scene GetActiveScene() { return new Scene { name = Runtime.CurrentScene, buildIndex = BuildOrder.IndexOf(Runtime.CurrentScene) }; }
	}
}
