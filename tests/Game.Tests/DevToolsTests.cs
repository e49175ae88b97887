using CodeStage.AdvancedFPSCounter;
using CodeStage.AdvancedFPSCounter.Labels;
using Game.Conf;
using Game.Core.Common;
using Game.Core.Conf;
using Game.Core.Design;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Gamble;
using System.Linq;
using UnityEngine;
using Xunit;
using Account = GameServer.Account;

public class DevToolsTests
{
    // A development build's patch_config, set before the init scene starts.
    static GameRun DevRun()
    {
        var run = new GameRun();
        SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance().ApkDevMode = APK_DEV_MODE.Develop;
        return run;
    }

    static bool Made(string prefab) => EngineHost.FindActiveByName(prefab + "(Clone)") != null;

    [Fact]
    public void ADevelopmentBuildMakesTheDebugObjectsAndAReleaseBuildNone()
    {
        using (var run = DevRun())
        {
            Assert.True(run.WaitFor(() => Made("CUDLR Server")), run.Report());
            run.WaitForLogin();
            Assert.True(Made("Advanced FPS Counter") && Made("TitanConsole"), run.Report());
            Assert.Equal(LabelAnchor.UpperLeft, AFPSCounter.Instance.fpsCounter.Anchor);
            Assert.True(AFPSCounter.Instance.fpsCounter.LastValue > 0);
            // The console starts hidden.
            Assert.Null(EngineHost.FindActiveByName("ConsolePanel"));
        }
        using (var run = new GameRun())
        {
            bool any = false;
            run.WaitFor(() => (any |= Made("CUDLR Server") || Made("Advanced FPS Counter") || Made("TitanConsole")) || run.Scene == "login", 15);
            run.WaitForLogin();
            Assert.False(any || Made("Advanced FPS Counter") || Made("TitanConsole"), run.Report());
        }
    }

    [Fact]
    public void TheConsoleSendsATypedLineToTheServerKeepsItsHistoryAndMirrorsTheLog()
    {
        using (var run = DevRun())
        {
            // A line from an earlier run.
            PlayerPrefs.SetString("ConsoleCommandHistory", "[\"help\"]");
            Account acc = run.LoginAsGuest();
            run.Do("key Space");
            Assert.NotNull(EngineHost.FindActiveByName("ConsolePanel"));
            run.Do("type ConsoleInput money 777");
            run.Do("submit ConsoleInput");
            // The server ran the command: the lobby shows its money. Locally no command matches.
            Assert.True(run.WaitFor(() => GameRun.Label("_moneyLabel") == "777"), run.Report());
            Assert.Equal(777, acc.Player.Money);
            string shown = GameRun.Label("ConsoleTextList");
            Assert.Contains("money 777", shown);
            Assert.Contains("Command not found", shown);
            Assert.Contains("DEBUG", shown);

            // Up goes back through the history, down forward.
            run.Do("key UpArrow");
            Assert.Equal("money 777", GameRun.Label("ConsoleInput"));
            run.Do("key UpArrow");
            Assert.Equal("help", GameRun.Label("ConsoleInput"));
            run.Do("key DownArrow");
            Assert.Equal("money 777", GameRun.Label("ConsoleInput"));

            // Space goes to the input while it has the keys; after a touch elsewhere it hides the console, and a shake shows it.
            run.Do("key Space");
            Assert.NotNull(EngineHost.FindActiveByName("ConsolePanel"));
            run.Do("click ConsoleTextList");
            run.Do("key Space");
            Assert.Null(EngineHost.FindActiveByName("ConsolePanel"));
            EngineHost.Acceleration = new Vector3(0, 0, 2);
            run.Do("wait 0.02");
            EngineHost.Acceleration = Vector3.zero;
            Assert.NotNull(EngineHost.FindActiveByName("ConsolePanel"));

            // The console keeps its history in PlayerPrefs when it goes: after a quit, the next start has it.
            run.Restart(quit: true);
            run.WaitForLogin();
            Assert.Equal("[\"help\",\"money 777\"]", PlayerPrefs.GetString("ConsoleCommandHistory"));
        }
    }

    [Fact]
    public void TheDebugAndTestScriptsRunWhenTheHostPutsThemOnObjects()
    {
        using (var run = new GameRun())
        {
            run.LoginAsGuest();
            Assert.Equal("added debug", run.Do("add debug"));
            run.Do("wait 0.1");
            // GamebleUI seeds a bet and odds for each horse and pair; DesignTableTest reloads the tables; SceneRenderTest sets the fog.
            GambleData data = SingletonBase<GambleData>.Instance;
            Assert.Equal(21, data.odds.Count);
            Assert.All(data.odds.Values, odd => Assert.InRange(odd, 1.1f, 32f));
            Assert.True(SingletonBase<DesignTableManager>.Instance.Ready);
            Assert.True(RenderSettings.fog);
            Assert.Equal(150f, RenderSettings.fogEndDistance);
            EngineHost.Pause(true);
            EngineHost.Pause(false);

            run.Do("add start");
            run.Do("wait 0.1");
            Assert.Contains("[StartGame]", run.Show());
            run.Do("click _gambleBtn");
            // A release build's gamble scene has no GM panel.
            Assert.True(run.WaitFor(() => run.Scene == "gamble" && !SingletonBase<SceneManager>.Instance.isLoading, 10), run.Report());
            Assert.False(SingletonBase<PanelManager>.Instance.PanelIsExist("panel_gm_ctrl"));
            run.Do("add start");
            run.Do("wait 0.1");
            run.Do("click StartGame");
            Assert.True(run.WaitFor(() => run.Scene == "prelogin"), run.Report());
            Assert.DoesNotContain("Exception", run.GameLog.ToString());
        }
    }

    // The lobby's first table (level 1), until its round has begun.
    static void EnterTable(GameRun run)
    {
        run.Click("_bralenoBtn");
        run.WaitFor(() => EngineHost.FindActiveByName("cloneGameObjct(Clone)") != null);
        run.Do("click cloneGameObjct(Clone) 1");
        Assert.True(run.WaitFor(() => run.Scene == "gamble" && !SingletonBase<SceneManager>.Instance.isLoading && GameRun.Label("_screeningsNumber")?.Length > 0, 10), run.Report());
    }

    [Fact]
    public void TheGmPanelForcesTheResultSetsTheGameTypeShowsTheFpsReturnsToTheLobbyAndStartsARace()
    {
        using (var run = DevRun())
        {
            run.LoginAsGuest();
            EnterTable(run);
            GambleData data = SingletonBase<GambleData>.Instance;
            run.Click("_btnGmMode");
            Assert.NotNull(EngineHost.FindActiveByName("_gmMenu"));
            run.Click("_btnWinJp");
            Assert.True(data.gmLotterywin);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, data.inGameRank.OrderBy(h => h));
            Assert.Same(data.inGameRank, data.lotteryNumber);
            run.Click("typeButton3");
            Assert.Equal(GambleData.RacingType.DoubleOdds, data.racingType);
            run.Click("_btnShowFps");
            Assert.True(run.WaitFor(() => GameRun.Label("_btnShowFps")?.StartsWith("Fps：") == true), run.Report());
            // GmModCtrl, put on an object, shows it too.
            run.Do("add fps");
            Assert.True(run.WaitFor(() => GameRun.Label("_fpsLabel")?.StartsWith("Fps：") == true), run.Report());

            run.Click("_btnReturnLobby");
            run.WaitForLobby();
            EnterTable(run);
            run.Click("_btnGmMode");
            run.Click("_btnStartGame");
            Assert.True(run.WaitFor(() => run.Scene == "racing"), run.Report());
            // The horses run on the race's data, which came with the round's opening.
            run.Do("wait 10");
            Assert.DoesNotContain("KeyNotFoundException", run.GameLog.ToString());
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, data.inGameRank.OrderBy(h => h));
        }
    }
}
