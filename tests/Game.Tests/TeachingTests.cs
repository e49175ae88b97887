using System.Linq;
using Game.Common;
using Game.Core.Common;
using Game.Core.Design;
using Game.Design.Table;
using Game.Gamble;
using Game.Play.Teaching;
using GameServer;
using UnityEngine;
using Xunit;
using Player = Game.Play.Player;

/// <summary>The tutorial: a new account's first lobby visit, and its replay from the option bar.</summary>
public class TeachingTests
{
    const int TAIWAN = 2;
    static PlayerTeaching Teaching => Player.Instance.PlayerTeaching;
    static string Bet(string n, string label) => EngineHost.FindActiveByName("Btn_Bet_" + n).transform.FindChild(label).GetComponent<UILabel>().text;

    /// <summary>Waits for the step and its text.</summary>
    static void AtStep(GameRun run, int step, float seconds = 5)
    {
        Assert.True(run.WaitFor(() => Teaching.nowStep == step && GameRun.Label("_teachingLabel") == SysMsg.GetMsgTextByIndex(PlayerTeachingDefine.TEACHING_MSG_INDEX[step]), seconds), run.Report());
    }

    /// <summary>Steps 1 to 10 from the lobby: the table, the demo bets, the race and settle, back to the lobby.</summary>
    static void Walk(GameRun run, Account acc)
    {
        AtStep(run, 1);
        run.Click("_bralenoBtn");
        AtStep(run, 2);
        string taiwan = SingletonBase<DesignTableManager>.Instance.GetDesignTable<TableListDesignTable>().GetTableName(TAIWAN);
        GameObject[] items = EngineHost.RootObjects.SelectMany(r => r.GetComponentsInChildren<Transform>()).Where(t => t.name == "cloneGameObjct(Clone)").Select(t => t.gameObject).ToArray();
        run.Do("click cloneGameObjct(Clone) " + (System.Array.FindIndex(items, g => g.transform.FindChild("Label_Region").GetComponent<UILabel>().text == taiwan) + 1));
        // The teaching scene with its demo odds, horses and money; no table on the server.
        Assert.True(run.WaitFor(() => run.Scene == "teaching", 10), run.Report());
        AtStep(run, 3);
        Assert.Equal("11.8", Bet("1", "Label_Odd"));
        Assert.Equal("28.2", Bet("12", "Label_Odd"));
        Assert.Equal(new[] { 83, 69, 3, 19, 37, 52 }, GambleData.Instance.horseNumber);
        Assert.Equal("10000", GameRun.Label("_playerMoneyLabel"));
        Assert.Empty(run.Server.Game.Seats);
        run.Click("Btn_HorseInfo");
        AtStep(run, 4);
        run.Click("Btn_HorseInfo");
        AtStep(run, 5);
        run.Click("Btn_Bet_1");
        AtStep(run, 6);
        Assert.Equal("5000", Bet("1", "Label_BetMoney"));
        run.Click("_btnDetermine");
        AtStep(run, 7);
        run.Click("Btn_Bet_12");
        AtStep(run, 8);
        Assert.Equal("0", GameRun.Label("_playerMoneyLabel"));
        run.Click("_btnDetermine");
        // The server's demo race: 1 and 2 first, so both bets win on the settle.
        Assert.True(run.WaitFor(() => run.Scene == "racing", 10), run.Report());
        Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_settle") != null, 60), run.Report());
        AtStep(run, 9);
        Assert.Equal(new[] { 1, 2 }, Object.FindObjectOfType<RacingMgr>().ranking.Take(2));
        Assert.True(run.WaitFor(() => GameRun.Label("_totalWin") == PlayerTeachingDefine.TEACHING_WIN_MONEY.ToString()), run.Report());
        run.Click("_btnEnd");
        // Back in the lobby the panel sends action 67; the server marks it done and answers request 51.
        Assert.True(run.WaitFor(() => run.Scene == "lobby" && Teaching.isTeachingDone, 10), run.Report());
        AtStep(run, 10);
        Assert.True(acc.Player.TeachingDone);
        run.Click("_btnDetermine");
        Assert.True(run.WaitFor(() => Teaching.nowStep == 0 && EngineHost.FindActiveByName("panel_teaching") == null), run.Report());
    }

    [Fact]
    public void ANewAccountsFirstLobbyVisitWalksTheTutorialAndTheServerMarksItDone()
    {
        using (var run = new GameRun(s => s.Game.TeachNewAccounts = true))
        {
            Account acc = run.LoginAsGuest();
            Assert.False(acc.Player.TeachingDone);
            Walk(run, acc);
            // The first-run screens follow: the nickname.
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_player_nickName") != null), run.Report());
        }
    }

    [Fact]
    public void TheOptionBarReplaysTheTutorial()
    {
        using (var run = new GameRun())
        {
            Account acc = run.LoginAsGuest();
            Assert.True(Teaching.isTeachingDone && acc.Player.TeachingDone);
            run.Click("_btnOptions");
            // Its Start wires the buttons.
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_option_bar") != null), run.Report());
            run.Do("wait 0.1");
            run.Click("_btnTeachingAgain");
            Walk(run, acc);
            // A replay skips the first-run screens.
            Assert.False(Teaching.showTeachingAgain);
            Assert.Null(EngineHost.FindActiveByName("panel_player_nickName"));
        }
    }
}
