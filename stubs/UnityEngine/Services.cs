// Stand-in for Unity's services: Time, Input, Screen, PlayerPrefs, Application, Resources and Debug.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		static double sTime, sFixedTime;
		static float sDelta, sFrameDelta, sScale = 1;
		static int sFrame;
		static readonly Stopwatch sClock = Stopwatch.StartNew();

		public static float time { get { return (float)sTime; } }
		public static float deltaTime { get { return sDelta; } }
		public static float realtimeSinceStartup { get { return (float)sClock.Elapsed.TotalSeconds; } }
		public static int frameCount { get { return sFrame; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale
		{
			get { return sScale; }
			set { sScale = Mathf.Clamp(value, 0, 100); }
		}

		internal static void BeginFrame()
		{
			sFrame++;
			// Every frame advances by a fixed 1/60 second times timeScale, whatever real time
			// passed, while Unity measures each frame's real duration.
			sDelta = sFrameDelta = sScale / 60f;
			sTime += sDelta;
		}

		internal static bool NextFixedStep()
		{
			sDelta = sFrameDelta;
			if (sFixedTime + fixedDeltaTime > sTime + 1e-6)
				return false;
			sFixedTime += fixedDeltaTime;
			sDelta = fixedDeltaTime;
			return true;
		}

		internal static void Reset()
		{
			sTime = sFixedTime = sDelta = sFrameDelta = sFrame = 0;
			sScale = 1;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		static HashSet<KeyCode> sPendingKeys = new HashSet<KeyCode>(), sKeys = new HashSet<KeyCode>();
		static Vector3 sPendingMouse, sMouse;
		static bool sPendingHeld, sHeld, sWasHeld;

		public static Vector3 mousePosition { get { return sMouse; } }
		/// <summary>
		/// Always empty in this stub, while Unity reports active touches on touch devices.
		/// </summary>
		public static Touch[] touches { get { return new Touch[0]; } }

		public static void SetKey(KeyCode key)
		{
			sPendingKeys.Add(key);
		}

		public static void SetMouse(Vector3 position, bool held)
		{
			sPendingMouse = position;
			sPendingHeld = held;
		}

		public static bool GetKeyDown(KeyCode key) { return sKeys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && sHeld && !sWasHeld; }
		/// <summary>
		/// Only button 0 is tracked, so buttons 1 and 2 always read as up, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && sHeld; }

		internal static void BeginFrame()
		{
			sKeys = sPendingKeys;
			sPendingKeys = new HashSet<KeyCode>();
			sWasHeld = sHeld;
			sHeld = sPendingHeld;
			sMouse = sPendingMouse;
		}

		internal static void Clear()
		{
			sPendingKeys.Clear();
			sKeys.Clear();
			sPendingMouse = sMouse = Vector3.zero;
			sPendingHeld = sHeld = sWasHeld = false;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 by 768, while Unity reports the real window or display size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> sValues = new Dictionary<string, object>();
		static string sFilePath;

		public static string FilePath
		{
			get { return sFilePath; }
			set
			{
				sFilePath = value;
				sValues.Clear();
				if (value == null || !File.Exists(value))
					return;
				foreach (string line in File.ReadAllLines(value))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3)
						continue;
					string key = Unescape(p[1]), text = Unescape(p[2]);
					if (p[0] == "i")
						sValues[key] = int.Parse(text, CultureInfo.InvariantCulture);
					else if (p[0] == "f")
						sValues[key] = float.Parse(text, CultureInfo.InvariantCulture);
					else
						sValues[key] = text;
				}
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { return sValues.ContainsKey(key); }

		public static void DeleteAll()
		{
			sValues.Clear();
			Save();
		}

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return sValues.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		/// <summary>
		/// Writes the whole file on every change, while Unity keeps changes in memory until Save or
		/// quit.
		/// </summary>
		static void Set(string key, object value)
		{
			sValues[key] = value;
			Save();
		}

		public static void Save()
		{
			if (sFilePath == null)
				return;
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in sValues)
			{
				string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				text.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t')
					.Append(Escape(Convert.ToString(pair.Value, CultureInfo.InvariantCulture))).Append('\n');
			}
			File.WriteAllText(sFilePath, text.ToString());
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				b.Append(c);
			}
			return b.ToString();
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10
	}

	public static class Application
	{
		static List<string> sLevelNames = new List<string>();
		static Dictionary<string, Action> sLevels = new Dictionary<string, Action>();
		static List<KeyValuePair<string, bool>> sLoads = new List<KeyValuePair<string, bool>>();
		static string sLoadedLevelName = "";

		/// <summary>
		/// Always LinuxPlayer and never the editor, whatever machine runs the code.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isLoadingLevel { get { return sLoads.Count > 0; } }
		public static string loadedLevelName { get { return sLoadedLevelName; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void RegisterLevel(string name, Action build)
		{
			if (!sLevels.ContainsKey(name))
				sLevelNames.Add(name);
			sLevels[name] = build;
		}

		public static void LoadLevel(int index)
		{
			LoadLevel(index >= 0 && index < sLevelNames.Count ? sLevelNames[index] : index.ToString());
		}

		public static void LoadLevel(string name)
		{
			Queue(name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Queue(name, true);
		}

		static void Queue(string name, bool additive)
		{
			if (sLevels.ContainsKey(name))
				sLoads.Add(new KeyValuePair<string, bool>(name, additive));
			else
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}

		public static void OpenURL(string url)
		{
			// Only prints the address to the console, while Unity opens it in the system browser.
			Console.WriteLine("OpenURL: " + url);
		}

		internal static void ProcessLoads()
		{
			foreach (KeyValuePair<string, bool> load in sLoads.ToArray())
			{
				if (!load.Value)
				{
					foreach (GameObject go in Engine.sObjects.ToArray())
					{
						if (go.mTransform.mParent == null && !go.mKeep)
							Engine.DestroyNow(go);
					}
					sLoadedLevelName = load.Key;
				}
				Engine.Build(sLevels[load.Key]);
				sLoads.Remove(load);
			}
		}

		internal static void Reset()
		{
			sLoads.Clear();
			sLoadedLevelName = "";
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static Dictionary<string, Func<GameObject>> sPrefabs = new Dictionary<string, Func<GameObject>>();
		static Dictionary<string, GameObject> sBuilt = new Dictionary<string, GameObject>();

		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			sPrefabs[path] = build;
			sBuilt.Remove(path);
		}

		public static Object Load(string path)
		{
			Func<GameObject> build;
			if (sPrefabs.TryGetValue(path, out build))
			{
				GameObject prefab;
				if (!sBuilt.TryGetValue(path, out prefab))
				{
					Engine.Build(() =>
					{
						prefab = build();
						Engine.MakeTemplate(prefab);
					});
					sBuilt[path] = prefab;
				}
				return prefab;
			}
			string file = FindFile(path);
			if (file == null)
				return null;
			return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
		}

		static string FindFile(string path)
		{
			List<string> roots = new List<string> { AppDomain.CurrentDomain.BaseDirectory };
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				string name = a.GetName().Name;
				if ((name == "Game" || name == "UnityEngine") && !a.IsDynamic)
					roots.Add(Path.GetDirectoryName(new Uri(a.CodeBase).LocalPath));
			}
			foreach (string root in roots)
			{
				string full = Path.Combine(Path.Combine(root, "Resources"), path);
				foreach (string extension in new[] { "", ".txt", ".json", ".xml", ".bytes" })
				{
					if (File.Exists(full + extension))
						return full + extension;
				}
				string dir = Path.GetDirectoryName(full);
				if (Directory.Exists(dir))
				{
					string[] any = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
					if (any.Length > 0)
						return any[0];
				}
			}
			return null;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Always true here, while Unity gives true only in development builds and the editor.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("WARNING: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
	}
}
