// Part of the engine stand-in for Unity (Unity does not run here): what the host and the tests use to play Unity's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Stand-in only (not Unity API): drives the engine stand-in.
	/// <list type="bullet">
	/// <item><c>Step(float deltaSeconds)</c> runs one frame: time advances (<c>Time.time</c>/<c>deltaTime</c> by delta × timeScale,
	/// <c>realtimeSinceStartup</c> by delta, <c>frameCount</c> + 1), keys pressed with <c>PressKey</c> are down, then Start of newly enabled scripts,
	/// FixedUpdate, trigger events (Triggers), Update, due Invokes, coroutines (null, WaitForSeconds, WWW, AsyncOperation, Coroutine), async scene loads,
	/// LateUpdate, OnGUI, WaitForEndOfFrame coroutines, due Destroy calls, then a pending <c>Application.LoadLevel</c>.</item>
	/// <item><c>SceneLoader</c> is called with the scene name on each load, after every root object not kept by DontDestroyOnLoad is destroyed;
	/// it creates that scene's root objects. <c>SceneNames</c> maps <c>LoadLevel(int)</c> indices to names.</item>
	/// <item><c>Pause(bool)</c> sends OnApplicationPause, <c>Quit()</c> sends OnApplicationQuit, destroys every object (OnDisable, OnDestroy) and saves PlayerPrefs, as Unity does.
	/// <c>QuitRequested</c> is set by <c>Application.Quit()</c>; <c>OpenedUrls</c> lists the URLs given to <c>Application.OpenURL</c>.</item>
	/// <item><c>RootObjects</c> lists the scene's root objects; <c>FindActiveByName(name)</c> gives the most recently created active object of that name.</item>
	/// <item><c>PressKey(key)</c> makes <c>Input.GetKeyDown(key)</c> true during the next frame.</item>
	/// <item><c>PressGuiButton(text)</c> makes the OnGUI button of that text pressed in the next frame; <c>GuiShown</c> lists the labels
	/// and the [buttons] that the last frame's OnGUI laid out.</item>
	/// <item><c>ResourcesRoot</c> (default ./Assets/Resources) is where <c>Resources.Load</c> reads, <c>ProjectRoot</c> (default .) where
	/// <c>Resources.LoadAssetAtPath</c> reads, <c>PlayerPrefsPath</c> (default persistentDataPath/PlayerPrefs.json) the PlayerPrefs file;
	/// <c>LogWriter</c> (default stderr, null for silence) gets every Debug.Log line.</item>
	/// <item><c>Platform</c>, <c>Language</c>, <c>Reachability</c>, <c>PersistentDataPath</c>, <c>Acceleration</c> set what Application and Input report.</item>
	/// <item><c>Reset()</c> destroys every object and clears the engine's run state (time, input, coroutines, invokes, loads, the Resources cache,
	/// log callbacks, Application values); the host's settings above (SceneLoader, SceneNames, paths, LogWriter) stay.</item>
	/// </list>
	/// Engine calls are made from the main thread only; Debug.Log may be called from any thread.
	/// </summary>
	public static class EngineHost
	{
		static string resourcesRoot, projectRoot, playerPrefsPath;

		public static Action<string> SceneLoader;
		public static List<string> SceneNames = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;
		public static TextWriter LogWriter = Console.Error;

		public static string ResourcesRoot
		{
			get => resourcesRoot ?? Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources");
			set => resourcesRoot = value;
		}
		public static string ProjectRoot
		{
			get => projectRoot ?? Directory.GetCurrentDirectory();
			set => projectRoot = value;
		}
		public static string PlayerPrefsPath
		{
			get => playerPrefsPath ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
			set => playerPrefsPath = value;
		}

		public static RuntimePlatform Platform { get => Application.platformValue; set => Application.platformValue = value; }
		public static SystemLanguage Language { get => Application.languageValue; set => Application.languageValue = value; }
		public static NetworkReachability Reachability { get => Application.reachabilityValue; set => Application.reachabilityValue = value; }
		public static string PersistentDataPath { get => Application.persistentDataPath; set => Application.dataPathValue = value; }
		public static Vector3 Acceleration { get => Input.acceleration; set => Input.acceleration = value; }

		public static void Step(float deltaSeconds) => Engine.Step(deltaSeconds);

		public static void Pause(bool paused) => Engine.Broadcast("OnApplicationPause", paused);

		public static void Quit()
		{
			Engine.Broadcast("OnApplicationQuit");
			foreach (GameObject g in Engine.Roots().ToList()) Engine.DestroyNow(g);
			PlayerPrefs.Save();
		}

		public static IEnumerable<GameObject> RootObjects => Engine.Roots();

		public static GameObject FindActiveByName(string name) => Engine.SceneGameObjects().LastOrDefault(g => g.activeInHierarchy && g.name == name);

		public static void PressKey(KeyCode key) => Input.next.Add(key);

		public static void PressGuiButton(string text) => GUILayout.pressed = text;
		public static IReadOnlyList<string> GuiShown => GUILayout.shown;

		public static void Reset()
		{
			Engine.Reset();
			SceneLoading.pending = null;
			SceneLoading.operations.Clear();
			Resources.cache.Clear();
			PlayerPrefs.Forget();
			Time.Reset();
			Input.Reset();
			GUILayout.shown.Clear();
			OpenedUrls.Clear();
			QuitRequested = false;
			Application.logCallback = Application.threadedLogCallback = null;
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
			Application.targetFrameRate = -1;
			Application.platformValue = RuntimePlatform.Android;
			Application.languageValue = SystemLanguage.Chinese;
			Application.reachabilityValue = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}
}
