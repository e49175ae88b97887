using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Game.Core.Common;
using GameServer;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one global world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One run of the game: the server stand-in in-process on the ports the game's data names, and the
/// host started from the init scene with a fresh PlayerPrefs file. Drive it with Do/WaitFor/Show; Dispose stops both.</summary>
public sealed class GameRun : IDisposable
{
    public static readonly string Root = FindRoot();
    /// <summary>The web port conf/patch_config points at, and the TCP port the login scene names (host/scenes/login.json).</summary>
    public static readonly int WebPort = (int)Json("Assets/Resources/conf/patch_config.asset").SelectToken("fields.Servers[0].Port");
    public static readonly int TcpPort = (int)Json("host/scenes/login.json").SelectTokens("$..fields._port").First();

    public readonly Server Server;
    public readonly StringWriter ServerLog = new StringWriter();
    public readonly StringWriter GameLog = new StringWriter();
    public readonly string PrefsPath;

    /// <summary>setup runs on the server before the game starts (accounts, maintenance...).</summary>
    public GameRun(Action<Server> setup = null)
    {
        Server.Output = ServerLog;
        Server = StartServer();
        // The tests start in the lobby; TeachingTests turns the tutorial for new accounts back on.
        Server.Game.TeachNewAccounts = false;
        // Plain races with no jackpot draw, unless a test sets a round's (GameState.SetNextRace).
        Server.Game.RandomRaces = false;
        setup?.Invoke(Server);
        PrefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName());
        EngineHost.LogWriter = TextWriter.Synchronized(GameLog);
        GameHost.Start(Root, PrefsPath);
    }

    public string Do(string command) => GameHost.Execute(command);
    public string Show() => GameHost.Execute("show");
    /// <summary>What the panels show, with the ends of the game's and the server's logs: a failed assertion's message.</summary>
    public string Report() => Show() + "\n--- game log\n" + Tail(GameLog) + "\n--- server log\n" + Tail(ServerLog);
    public bool WaitFor(Func<bool> done, float seconds = 5f) => GameHost.WaitFor(done, seconds);
    public string Scene => Application.loadedLevelName;

    /// <summary>Waits until an active object of that name shows, then clicks it.</summary>
    public string Click(string name, float seconds = 5f)
    {
        WaitFor(() => EngineHost.FindActiveByName(name) != null, seconds);
        return Do("click " + name);
    }

    /// <summary>The text of the active label of that name, or null.</summary>
    public static string Label(string name) => EngineHost.FindActiveByName(name)?.GetComponent<UILabel>()?.text;

    /// <summary>Closes the game (PlayerPrefs saved) and starts it again; the server keeps its state. quit: through the quit command,
    /// whose OnApplicationQuit sets the game's shutting-down flag; a new process starts with it clear, so it is cleared here.</summary>
    public void Restart(bool quit = false)
    {
        if (quit)
        {
            Do("quit");
            typeof(GameRuntime).GetField("_shuttingDown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }
        PlayerPrefs.Save();
        GameHost.Start(Root, PrefsPath);
    }

    /// <summary>Runs the start-up until the log-in screen's buttons show.</summary>
    public void WaitForLogin()
    {
        Assert.True(WaitFor(() => Scene == "login" && EngineHost.FindActiveByName("_frontendBtn") != null, 15), Report());
    }

    /// <summary>The guest quick start from the log-in screen to the lobby; gives the server's new account.</summary>
    public Account LoginAsGuest()
    {
        WaitForLogin();
        Click("_frontendBtn");
        Assert.True(WaitFor(() => !string.IsNullOrEmpty(Label("_loginAccLabel"))), Report());
        Account acc = Server.Game.FindAccount(Label("_loginAccLabel"));
        Click("_gameStartBtn");
        WaitForLobby();
        return acc;
    }

    /// <summary>Runs until the lobby shows the player's banner.</summary>
    public void WaitForLobby()
    {
        Assert.True(WaitFor(() => Scene == "lobby" && !string.IsNullOrEmpty(Label("_moneyLabel")), 10), Report());
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Server.Stop();
        File.Delete(PrefsPath);
    }

    // Another test run (of another checkout) may hold the ports for a while: wait for them.
    static Server StartServer()
    {
        for (int i = 0; ; i++)
        {
            try { return Server.Start(WebPort, TcpPort); }
            catch (Exception e) when ((e is HttpListenerException || e is SocketException) && i < 600) { Thread.Sleep(100); }
        }
    }

    static string Tail(StringWriter log)
    {
        string text = log.ToString();
        return text.Length > 3000 ? text.Substring(text.Length - 3000) : text;
    }

    static JToken Json(string file) => JToken.Parse(File.ReadAllText(Path.Combine(Root, file)));

    static string FindRoot([CallerFilePath] string file = "")
    {
        string root = Path.GetDirectoryName(file);
        while (!File.Exists(Path.Combine(root, "Game.csproj")))
            root = Path.GetDirectoryName(root);
        return root;
    }
}
