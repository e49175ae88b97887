// Part of the engine stand-in for Unity (Unity does not run here): application, scenes, log, time, input and device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		/// <summary>
		/// Defaults to Android here whatever the machine is, whereas Unity reports the platform
		/// that is actually running.
		/// </summary>
		internal static RuntimePlatform platformValue = RuntimePlatform.Android;
		/// <summary>
		/// Defaults to Chinese here, whereas Unity reads the device's language.
		/// </summary>
		internal static SystemLanguage languageValue = SystemLanguage.Chinese;
		internal static NetworkReachability reachabilityValue = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>
		/// persistentDataPath is a folder under the system temp directory here, created on each
		/// read, unlike Unity's per-application folder.
		/// </summary>
		internal static string dataPathValue = Path.Combine(Path.GetTempPath(), "unity-standin-data");
		internal static LogCallback logCallback, threadedLogCallback;

		/// <summary>
		/// Fixed values here, whereas Unity reports whether play mode is on and whether the game
		/// runs in the Editor.
		/// </summary>
		public static bool isPlaying => true;
		public static bool isEditor => false;
		public static RuntimePlatform platform => platformValue;
		public static SystemLanguage systemLanguage => languageValue;
		public static NetworkReachability internetReachability => reachabilityValue;
		public static string persistentDataPath { get { Directory.CreateDirectory(dataPathValue); return dataPathValue; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }

		/// <summary>
		/// OpenURL only records the URL and Quit only sets a flag, whereas Unity opens the URL and
		/// quits the player.
		/// </summary>
		public static void OpenURL(string url) => EngineHost.OpenedUrls.Add(url);
		public static void Quit() => EngineHost.QuitRequested = true;
		/// <summary>
		/// Writes a blank 1x1 PNG instead of the screen image that Unity captures.
		/// </summary>
		public static void CaptureScreenshot(string filename) => File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Texture2D.BlankPng);

		public static void RegisterLogCallback(LogCallback handler) => logCallback = handler;
		public static void RegisterLogCallbackThreaded(LogCallback handler) => threadedLogCallback = handler;

		public static void LoadLevel(string name) { if (SceneLoading.Known(name)) SceneLoading.pending = name; }
		public static void LoadLevel(int index) => LoadLevel(EngineHost.SceneNames[index]);
		public static AsyncOperation LoadLevelAsync(string name)
		{
			if (!SceneLoading.Known(name)) return null;
			var op = new SceneLoading.LevelOperation { level = name };
			SceneLoading.operations.Add(op);
			return op;
		}
		public static AsyncOperation LoadLevelAsync(int index) => LoadLevelAsync(EngineHost.SceneNames[index]);
	}

	internal static class SceneLoading
	{
		internal sealed class LevelOperation : AsyncOperation { public string level; }
		internal static string pending;

		// With a scene list from the host, other names are not in the build, as Unity says.
		internal static bool Known(string name)
		{
			if (EngineHost.SceneNames.Count == 0 || EngineHost.SceneNames.Contains(name)) return true;
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return false;
		}
		internal static readonly List<LevelOperation> operations = new List<LevelOperation>();

		// An asynchronous load reaches 0.9 on its first frame and loads on a later one once activation is allowed.
		internal static void Step()
		{
			foreach (LevelOperation op in operations.ToList())
			{
				if (op.progress < 0.9f) op.progress = 0.9f;
				else if (op.allowSceneActivation)
				{
					operations.Remove(op);
					Load(op.level);
					op.progress = 1f;
					op.isDone = true;
				}
			}
		}

		internal static void LoadPending()
		{
			if (pending == null) return;
			string name = pending;
			pending = null;
			Load(name);
		}

		static void Load(string name)
		{
			foreach (GameObject g in Engine.Roots().Where(g => !g.keepOnLoad).ToList()) Engine.DestroyNow(g);
			Application.loadedLevelName = name;
			Application.loadedLevel = EngineHost.SceneNames.IndexOf(name);
			EngineHost.SceneLoader?.Invoke(name);
		}
	}

	public static class Debug
	{
		static readonly object gate = new object();

		public static void Log(object message) => Write(LogType.Log, message, "");
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Write(LogType.Warning, message, "");
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Write(LogType.Error, message, "");
		public static void LogError(object message, Object context) => LogError(message);
		internal static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");

		// Safe from any thread: the game's socket threads log too.
		static void Write(LogType type, object message, string stackTrace)
		{
			string text = message?.ToString() ?? "Null";
			lock (gate)
			{
				EngineHost.LogWriter?.WriteLine(type == LogType.Log ? text : type + ": " + text + (stackTrace.Length > 0 ? "\n" + stackTrace : ""));
				Application.logCallback?.Invoke(text, stackTrace, type);
				Application.threadedLogCallback?.Invoke(text, stackTrace, type);
			}
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;
		internal static int frameCount { get; private set; }

		internal static void Advance(float delta)
		{
			deltaTime = delta * timeScale;
			time += deltaTime;
			realtimeSinceStartup += delta;
			frameCount++;
		}
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1; frameCount = 0; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> next = new HashSet<KeyCode>();

		public static Vector3 acceleration { get; internal set; }
		/// <summary>
		/// touchCount is always 0 here, so no touch input reaches the game as it would on a Unity
		/// device.
		/// </summary>
		public static int touchCount => 0;
		public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);

		// Keys pressed by the host before a frame are down during that frame only.
		internal static void BeginFrame() { down.Clear(); down.UnionWith(next); next.Clear(); }
		internal static void Reset() { down.Clear(); next.Clear(); acceleration = Vector3.zero; }
	}

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Space = 32, Escape = 27, E = 101, Q = 113, W = 119, UpArrow = 273, DownArrow = 274 }

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A new id is made on each run here, whereas Unity keeps one id per device.
		/// </summary>
		internal static string deviceId = Guid.NewGuid().ToString("N");
		public static string deviceUniqueIdentifier => deviceId;
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}

	public static class Caching
	{
		public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
		public static bool CleanCache() => true;
	}

	public static class LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string layerName) => Array.IndexOf(builtIn, layerName);
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
}
