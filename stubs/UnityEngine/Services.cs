// Stand-in for UnityEngine's static services: Time, Application, SceneManager, Resources, PlayerPrefs, Debug, Screen,
// Input, Handheld, WWW.EscapeURL, and the attributes and enums that the game's scripts name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return Engine.delta; } }
		/// <summary>
		/// This is always the fixed engine step, not the real length of the frame that Unity
		/// reports.
		/// </summary>
		public static float unscaledDeltaTime { get { return Engine.FixedStep; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = Math.Max(0f, value); } }
	}

	public static class Application
	{
		public static readonly List<string> openedUrls = new List<string>();
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		/// <summary>
		/// This is fixed at true, while Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		/// <summary>
		/// No browser opens: the URL is only printed and kept in openedUrls for checks.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
			openedUrls.Add(url);
		}
	}

	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".xml", ".csv", ".json", ".bytes" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// Text assets come from files under root (name matched without regard to case, as Unity does); art, fonts and
		// sounds are blank placeholders named after the path. The same path and type give the same object again.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + "|" + path;
			Object o;
			if (cache.TryGetValue(key, out o) && !Object.Dead(o)) return o;
			o = Make(path, systemTypeInstance);
			if (o != null) cache[key] = o;
			return o;
		}

		static Object Make(string path, Type type)
		{
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = Locate(path);
				if (file != null) return new TextAsset(File.ReadAllText(file), File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
			}
			// A GameObject or component type gives null here, so a prefab path that Unity would
			// load yields nothing.
			if (!typeof(Object).IsAssignableFrom(type) || type == typeof(Object) || type == typeof(TextAsset) || type.IsAbstract
				|| type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
				return null;
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = path;
			return asset;
		}

		static string Locate(string path)
		{
			string[] parts = path.Replace('\\', '/').Split('/');
			string dir = root;
			for (int i = 0; i < parts.Length - 1 && dir != null; i++) dir = Match(dir, parts[i], true);
			if (dir == null) return null;
			foreach (string ext in textExtensions)
			{
				string file = Match(dir, parts[parts.Length - 1] + ext, false);
				if (file != null) return file;
			}
			return null;
		}

		static string Match(string dir, string name, bool isDir)
		{
			string exact = Path.Combine(dir, name);
			if (isDir ? Directory.Exists(exact) : File.Exists(exact)) return exact;
			if (!Directory.Exists(dir)) return null;
			return (isDir ? Directory.GetDirectories(dir) : Directory.GetFiles(dir)).OrderBy(x => x, StringComparer.Ordinal)
				.FirstOrDefault(x => string.Equals(Path.GetFileName(x), name, StringComparison.OrdinalIgnoreCase));
		}
	}

	// Kept in memory; Save writes them to the file given to UseFile, one "key<TAB>type<TAB>value" line each (escaped).
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
		static string file;

		public static void UseFile(string path)
		{
			values.Clear();
			file = path;
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string key = Unescape(f[0]), v = Unescape(f[2]);
				if (f[1] == "int") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (f[1] == "float") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else values[key] = v;
			}
		}

		public static void Save()
		{
			// Without a file from UseFile, values last only in memory, while Unity keeps them
			// between runs on its own.
			if (file == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				string v = kv.Value is float fl ? fl.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(file));
			Directory.CreateDirectory(dir);
			File.WriteAllText(file, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
	}

	// Everything goes to standard error; errors and exceptions are also kept in Engine.errors.
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message ?? "Null"); }
		/// <summary>
		/// The context object is dropped, where Unity uses it to point at that object in the
		/// editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + (message ?? "Null")); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message)
		{
			string text = (message ?? "Null").ToString();
			Engine.errors.Add(text);
			Console.Error.WriteLine("Error: " + text);
		}
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception)
		{
			Engine.errors.Add(exception.GetType().Name + ": " + exception.Message);
			Console.Error.WriteLine("Exception: " + exception);
		}
		public static void LogException(Exception exception, Object context) { LogException(exception); }
	}

	public static class Screen
	{
		/// <summary>
		/// Width and height are fixed at 1280 by 720, whatever display Unity would report.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		/// <summary>
		/// The value is only stored and has no effect on any device.
		/// </summary>
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// The mouse (button 0) as the player or a test feeds it: each Step takes the next SetMouse state, so a press and a
	// release given between two frames are seen in two frames, each edge for one frame.
	public static class Input
	{
		static readonly Queue<KeyValuePair<Vector3, bool>> pending = new Queue<KeyValuePair<Vector3, bool>>();
		static bool held, down, up;
		static Vector3 position;

		public static Vector3 mousePosition { get { return position; } }
		/// <summary>
		/// Any button other than 0 reads as not held here, unlike Unity, which also reports the
		/// right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static void SetMouse(Vector3 screenPosition, bool pressed) { pending.Enqueue(new KeyValuePair<Vector3, bool>(screenPosition, pressed)); }

		internal static void NextFrame()
		{
			down = up = false;
			if (pending.Count == 0) return;
			KeyValuePair<Vector3, bool> next = pending.Dequeue();
			position = next.Key;
			down = next.Value && !held;
			up = !next.Value && held;
			held = next.Value;
		}
		internal static void Clear() { pending.Clear(); held = down = up = false; position = Vector3.zero; }
	}

	public static class Handheld
	{
		/// <summary>
		/// Nothing plays: the path is only printed, and the colour and modes of the other overload
		/// are ignored.
		/// </summary>
		public static void PlayFullScreenMovie(string path) { Console.WriteLine("PlayMovie: " + path); }
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { PlayFullScreenMovie(path); }
	}

	public class WWW
	{
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute {}
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute {}
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute {}
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) {} }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) {} }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) {} }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) {} }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.loadedScene }; }
	}
}
