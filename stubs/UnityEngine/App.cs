// Stands in for Unity's engine: Application, Screen, Input, PlayerPrefs and Resources.
// Not Unity API (for the host and the tests): the setters of Application.dataPath/persistentDataPath,
// Screen.width/height, Input.mousePosition, and Input.SetButtonDown/SetMouseButton.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum SystemLanguage { English = 10 }

	public static class Application
	{
		static string data = Path.Combine(Directory.GetCurrentDirectory(), "data", "Data");
		static string persistent = Path.Combine(Directory.GetCurrentDirectory(), "data", "persistent");

		public static string dataPath { get { Directory.CreateDirectory(data); return data; } set { data = Path.GetFullPath(value); Directory.CreateDirectory(data); } }
		public static string persistentDataPath { get { Directory.CreateDirectory(persistent); return persistent; } set { persistent = Path.GetFullPath(value); Directory.CreateDirectory(persistent); PlayerPrefs.cache = null; } }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Always English here, whereas Unity reports the language of the operating system.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.English;

		public static void LoadLevel(string name) { EngineLoop.pendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			// The load completes all at once at the start of the next frame, whereas Unity's
			// asynchronous load runs over several frames.
			var op = new AsyncOperation { doneFrame = Time.frameCount + 1, onDone = () => EngineLoop.LevelLoaded(name) };
			EngineLoop.asyncOps.Add(op);
			return op;
		}
		public static void Quit() { PlayerPrefs.Save(); EngineLoop.HasQuit = true; }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static bool fullScreen { get; set; }
		/// <summary>
		/// A fixed list, unlike Unity, which reports the modes the display supports.
		/// </summary>
		public static Resolution[] resolutions => new[] { R(1024, 768), R(1280, 720), R(1366, 768), R(1600, 900), R(1920, 1080) };
		static Resolution R(int w, int h) => new Resolution { width = w, height = h };
		/// <summary>
		/// Width, height and full-screen change at once here, whereas in Unity the switch takes
		/// effect when the current frame ends.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public enum KeyCode { Return = 13, Space = 32, A = 97 }

	/// <summary>Input devices are not read: the host and the tests set the state with the Set* members
	/// (not Unity API). SetButtonDown/SetMouseButton(down) count as "down" during the next frame only.</summary>
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly Dictionary<string, int> downAt = new Dictionary<string, int>();
		static string K(KeyCode k) => k.ToString().ToLowerInvariant();

		public static Vector3 mousePosition { get; set; }
		public static bool GetKey(KeyCode key) => held.Contains(K(key));
		public static bool GetKeyDown(KeyCode key) => Down(K(key));
		public static bool GetKeyDown(string name) => Down(name.ToLowerInvariant());
		/// <summary>
		/// An unknown key or button name gives false here, whereas Unity throws an
		/// ArgumentException.
		/// </summary>
		public static bool GetButtonDown(string buttonName) => Down("button:" + buttonName);
		public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
		static bool Down(string k) => downAt.TryGetValue(k, out int f) && f == Time.frameCount;

		public static void SetButtonDown(string buttonName) => downAt["button:" + buttonName] = Time.frameCount + 1;
		public static void SetMouseButton(int button, bool down) => Hold("mouse" + button, down);
		static void Hold(string k, bool down)
		{
			if (down) { if (held.Add(k)) downAt[k] = Time.frameCount + 1; }
			else held.Remove(k);
		}
		internal static void Reset() { held.Clear(); downAt.Clear(); mousePosition = Vector3.zero; }
	}

	/// <summary>Kept in a file (PlayerPrefs.txt) under Application.persistentDataPath, read on first use, written by Save.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> cache;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		static Dictionary<string, object> Prefs
		{
			get
			{
				if (cache != null) return cache;
				cache = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string k = Uri.UnescapeDataString(p[0]), v = Uri.UnescapeDataString(p[2]);
						cache[k] = p[1] == "f" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
					}
				return cache;
			}
		}
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static float GetFloat(string key, float defaultValue) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetFloat(string key, float value) => Prefs[key] = value;
		public static void SetString(string key, string value) => Prefs[key] = value ?? "";
		public static void DeleteAll() => Prefs.Clear();
		public static void Save()
		{
			if (cache == null) return;
			File.WriteAllLines(FilePath, cache.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + (kv.Value is float ? "f" : "s") + "\t"
				+ Uri.EscapeDataString(kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString())), Encoding.UTF8);
		}
	}

	public static class Resources
	{
		// No asset folder exists: every load gives null.
		public static Object Load(string path) => null;
		public static Object LoadAssetAtPath(string assetPath, Type type) => null;
		public static Object[] FindObjectsOfTypeAll(Type type) => Object.FindAll(type);
		/// <summary>
		/// Reports done at once and frees nothing, whereas Unity's unload runs asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true };
	}
}
