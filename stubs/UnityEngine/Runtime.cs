// Stand-in for the engine (UnityEngine): time, screen, input, the application, logging, saved values
// and the phone bridge. Not the engine; see README.md. The host sets the input and advances time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// In this stub Advance ignores timeScale, so deltaTime is the host's step whatever timeScale
	/// holds; in Unity deltaTime is scaled by timeScale.
	/// </summary>
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1f;
		/// <summary>
		/// In this stub this is the accumulated game time from Advance and Reset sets it back to 0.
		/// In Unity it is real time since startup, which timeScale does not affect.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		internal static void Advance(float dt) { deltaTime = dt; time += dt; }
		internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1f; }
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { None, Escape, W, A, S, D }

	/// <summary>The host sets what is held this frame; "down" lasts one frame.</summary>
	public static class Input
	{
		public static readonly List<Touch> touches = new List<Touch>();
		public static readonly HashSet<string> keysHeld = new HashSet<string>();
		public static readonly HashSet<string> keysDown = new HashSet<string>();
		public static Vector3 mousePosition;
		public static bool mouseHeld, mouseDown, mouseUp;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(string name) { return keysHeld.Contains(name.ToLowerInvariant()); }
		public static bool GetKey(KeyCode key) { return GetKey(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key.ToString().ToLowerInvariant()); }
		/// <summary>
		/// Only the left button (0) is tracked here. Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static float GetAxis(string axis)
		{
			if (axis == "Vertical") return (GetKey("w") ? 1 : 0) - (GetKey("s") ? 1 : 0);
			if (axis == "Horizontal") return (GetKey("d") ? 1 : 0) - (GetKey("a") ? 1 : 0);
			return 0;
		}
		internal static void EndFrame() { keysDown.Clear(); mouseDown = mouseUp = false; }
		internal static void Reset() { touches.Clear(); keysHeld.Clear(); EndFrame(); mouseHeld = false; }
	}

	public enum RuntimePlatform { WindowsEditor, LinuxPlayer, Android }

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>A desktop player: neither Android nor the Windows editor.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		/// <summary>At the end of the frame the scene is cleared and the host builds the named one.</summary>
		public static void LoadLevel(string name) { Host.levelToLoad = name; }
		public static void Quit() { Host.quitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.log(string.Empty + message); }
		public static void LogWarning(object message) { Host.log("Warning: " + message); }
		public static void LogError(object message) { Host.log("Error: " + message); }
	}

	/// <summary>Saved values, kept in a file: PLAYERPREFS_FILE, or playerprefs.txt in the working folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(Path))
						foreach (string line in File.ReadAllLines(Path))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		internal static void Reload() { values = null; }

		/// <summary>
		/// Every setter rewrites the whole file at once, whereas Unity keeps changes in memory
		/// until Save or quit.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }
		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		/// <summary>
		/// Newlines become spaces here so that each entry stays on one line of the file. Unity
		/// stores the string unchanged.
		/// </summary>
		public static void SetString(string key, string value) { Set(key, value.Replace("\n", " ")); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			int v; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float v; return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }

		public static void Save()
		{
			var lines = new List<string>();
			foreach (var pair in Values) lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(Path, lines);
		}
	}

	/// <summary>The phone bridge: records each call (class, method, arguments) and does nothing else.</summary>
	public class AndroidJavaObject
	{
		public static readonly List<string> calls = new List<string>();
		protected readonly string className;

		public AndroidJavaObject(string className) { this.className = className; }

		public void Call(string method, params object[] args)
		{
			calls.Add(className + "." + method + "(" + string.Join(", ", args) + ")");
		}

		public T GetStatic<T>(string field)
		{
			calls.Add(className + "." + field);
			return (T)(object)new AndroidJavaObject(className + "." + field);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
