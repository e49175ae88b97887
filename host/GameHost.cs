// The host: plays Unity's part for the game (Unity does not run here). It loads each scene's root objects from
// host/scenes/<scene>.json, runs the frame loop, and takes typed commands in place of touches.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Game.Core.Gui.Panel;
using UnityEngine;

namespace Host
{
	public static class GameHost
	{
		/// <summary>The scenes of the build, as SceneManager.SwitchScene names them; init is the first.</summary>
		public static readonly string[] Scenes = { "init", "prelogin", "login", "maintenance", "lobby", "gamble", "happy_horse_racing_gamble", "teaching", "racing" };

		/// <summary>Seconds of one frame; each frame also sleeps this long so that web and socket replies arrive.</summary>
		public const float FrameSeconds = 0.02f;

		/// <summary>Set by the quit command or by the game's Application.Quit.</summary>
		public static bool Quitting => quit || EngineHost.QuitRequested;

		static bool quit;

		/// <summary>Starts the game as Unity does: loads the first scene. projectRoot holds Assets/Resources and host/scenes.</summary>
		public static void Start(string projectRoot, string playerPrefsPath = null)
		{
			// The scene files name the game's classes: its assembly is loaded first.
			Assembly.Load("Game");
			EngineHost.Reset();
			UICamera.inputHasFocus = false;
			quit = false;
			EngineHost.ProjectRoot = projectRoot;
			EngineHost.ResourcesRoot = Path.Combine(projectRoot, "Assets", "Resources");
			if (playerPrefsPath != null) EngineHost.PlayerPrefsPath = playerPrefsPath;
			EngineHost.SceneNames = Scenes.ToList();
			EngineHost.SceneLoader = LoadScene;
			Application.LoadLevel(Scenes[0]);
			EngineHost.Step(FrameSeconds);
		}

		/// <summary>A scene file is a prefab whose children are the scene's root objects.</summary>
		static void LoadScene(string scene)
		{
			var file = (GameObject)Resources.LoadAssetAtPath("host/scenes/" + scene + ".json", typeof(GameObject));
			for (int i = 0; i < file.transform.childCount; i++)
			{
				GameObject template = file.transform.GetChild(i).gameObject;
				UnityEngine.Object.Instantiate(template).name = template.name;
			}
		}

		/// <summary>Runs frames for the given seconds of game time.</summary>
		public static void Wait(float seconds)
		{
			for (float t = 0; t < seconds && !Quitting; t += FrameSeconds) Frame();
		}

		/// <summary>Runs frames until done() holds or the seconds pass; tells whether it held.</summary>
		public static bool WaitFor(Func<bool> done, float seconds)
		{
			for (float t = 0; t < seconds && !Quitting; t += FrameSeconds)
			{
				if (done()) return true;
				Frame();
			}
			return done();
		}

		static void Frame()
		{
			EngineHost.Step(FrameSeconds);
			Thread.Sleep((int)(FrameSeconds * 1000));
		}

		/// <summary>Runs one typed command and gives what it prints.</summary>
		public static string Execute(string command)
		{
			string[] words = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return string.Empty;
			string arg = words.Length > 1 ? words[1] : null;
			switch (words[0])
			{
				case "click":
					GameObject button = arg == null ? null : words.Length > 2 ? Nth(arg, words[2]) : EngineHost.FindActiveByName(arg);
					if (button == null && EngineHost.GuiShown.Contains("[" + arg + "]"))
					{
						// A button that an OnGUI script draws: pressed in the next frame.
						EngineHost.PressGuiButton(arg);
						Frame();
						return "clicked " + arg;
					}
					if (button == null) return "no active object " + arg;
					// A touch selects what it touches: an input keeps the keys, anything else takes them from it.
					UICamera.inputHasFocus = button.GetComponent<UIInput>() != null;
					button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
					return "clicked " + arg;
				case "type":
					// A slider takes a number from 0 to 1, as dragged there.
					UIProgressBar slider = arg == null ? null : EngineHost.FindActiveByName(arg)?.GetComponent<UIProgressBar>();
					float amount;
					if (slider != null && words.Length > 2 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out amount))
					{
						slider.value = amount;
						return "typed " + arg;
					}
					UIInput input = arg == null ? null : EngineHost.FindActiveByName(arg)?.GetComponent<UIInput>();
					if (input == null) return "no active input " + arg;
					UICamera.inputHasFocus = true;
					input.value = words.Length > 2 ? words[2] : string.Empty;
					return "typed " + arg;
				case "submit":
					// The return key in a text input.
					UIInput submitted = arg == null ? null : EngineHost.FindActiveByName(arg)?.GetComponent<UIInput>();
					if (submitted == null) return "no active input " + arg;
					submitted.Submit();
					return "submitted " + arg;
				case "key":
					KeyCode key;
					if (!Enum.TryParse(arg, out key)) return "usage: key " + string.Join("|", Enum.GetNames(typeof(KeyCode)));
					EngineHost.PressKey(key);
					Frame();
					return "pressed " + arg;
				case "add":
					// Loads host/scenes/NAME.json on top of the scene, as Unity's LoadLevelAdditive.
					if (arg == null || !File.Exists(Path.Combine(EngineHost.ProjectRoot, "host", "scenes", arg + ".json"))) return "no scene file " + arg;
					LoadScene(arg);
					return "added " + arg;
				case "show":
					return Show();
				case "wait":
					float seconds;
					if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "usage: wait SECONDS";
					Wait(seconds);
					return "scene " + Application.loadedLevelName;
				case "pause":
					// The app in the background for SECONDS of real time: no frames meanwhile, while the server goes on.
					float away;
					if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out away)) return "usage: pause SECONDS";
					EngineHost.Pause(true);
					Thread.Sleep((int)(away * 1000));
					EngineHost.Pause(false);
					return "resumed";
				case "quit":
					quit = true;
					EngineHost.Quit();
					return "bye";
				default:
					return "commands: click NAME [N], type NAME TEXT (a slider: 0 to 1), submit NAME, key KEY, add SCENE, show, wait SECONDS, pause SECONDS, quit";
			}
		}

		/// <summary>The open panels, the active labels with their text, and what can be clicked.</summary>
		static string Show()
		{
			var text = new StringBuilder("scene " + Application.loadedLevelName + "\n");
			GameObject[] active = EngineHost.RootObjects.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).ToArray();
			text.Append("panels: " + string.Join(", ", active.Where(g => g.GetComponent<PanelBase>() != null).Select(g => g.name)) + "\n");
			foreach (GameObject g in active)
			{
				UILabel label = g.GetComponent<UILabel>();
				if (label != null && label.text.Length > 0) text.Append("  " + PathOf(g.transform) + ": " + label.text + "\n");
			}
			text.Append("click: " + string.Join(", ", active.Where(g => g.GetComponent<UIButton>() != null || g.GetComponent<UIEventListener>() != null).Select(g => g.name)));
			if (EngineHost.GuiShown.Count > 0) text.Append("\ngui: " + string.Join(", ", EngineHost.GuiShown));
			if (EngineHost.OpenedUrls.Count > 0) text.Append("\nopened: " + string.Join(", ", EngineHost.OpenedUrls));
			return text.ToString();
		}

		/// <summary>The n-th (from 1) active object of that name in the order show lists them, as for items cloned from one template.</summary>
		static GameObject Nth(string name, string n)
		{
			int i;
			GameObject[] all = EngineHost.RootObjects.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).Where(g => g.name == name).ToArray();
			return int.TryParse(n, out i) && i >= 1 && i <= all.Length ? all[i - 1] : null;
		}

		static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

		/// <summary>Runs the game with commands read line by line from input (on a thread of its own, so frames go on meanwhile).</summary>
		public static void Run(TextReader input, TextWriter output)
		{
			var lines = new BlockingCollection<string>();
			new Thread(() =>
			{
				string line;
				while ((line = input.ReadLine()) != null) lines.Add(line);
				lines.CompleteAdding();
			}) { IsBackground = true }.Start();
			while (!Quitting)
			{
				string line;
				while (lines.TryTake(out line)) output.WriteLine(Execute(line));
				if (lines.IsCompleted && !Quitting) output.WriteLine(Execute("quit"));
				Frame();
			}
			if (EngineHost.QuitRequested)
			{
				// The game's own Application.Quit closes the engine as any quit does.
				EngineHost.Quit();
				output.WriteLine("the game quit");
			}
		}

		public static int Main(string[] args)
		{
			// host [PROJECT_ROOT [PLAYER_PREFS_FILE [LAUNCH_URL]]]: the launch URL is the link that opened the game.
			if (args.Length > 2) FacebookCombo.AppLaunchUrl = args[2];
			Start(args.Length > 0 ? args[0] : Directory.GetCurrentDirectory(), args.Length > 1 ? args[1] : null);
			Run(Console.In, Console.Out);
			return 0;
		}
	}
}
