using System.Linq;
using Game.Common;
using Game.Core.Common;
using Game.Core.Scene;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>Happy Horse Racing (table type 10): free bets, the mode, the race the player starts, the settle and the consolation.</summary>
public class HhrTests
{
    static string Shown => GameRun.Label("_labelContent");
    static string BetLabel(int bet) => EngineHost.FindActiveByName("Btn_Bet_" + bet).transform.FindChild("Label_BetMoney").GetComponent<UILabel>().text;
    static Seat SeatOf(GameRun run) { lock (run.Server.Game) return run.Server.Game.Seats.Values.Single(); }

    /// <summary>Waits until the HHR scene shows a new round of the server's (its odds on the 1-2 button).</summary>
    static Round WaitForRound(GameRun run, Round after = null, float seconds = 10)
    {
        Assert.True(run.WaitFor(() => run.Scene == "happy_horse_racing_gamble" && !SingletonBase<SceneManager>.Instance.isLoading && run.Server.Game.Seats.Count == 1
            && SeatOf(run).Round != null && SeatOf(run).Round != after && EngineHost.FindActiveByName("Btn_Bet_12")?.transform.FindChild("Label_Odd").GetComponent<UILabel>().text == (SeatOf(run).Round.Odds[6] / 100f).ToString(), seconds), run.Report());
        return SeatOf(run).Round;
    }

    /// <summary>Starts the race and waits for the settle, then for the next round back in the HHR scene.</summary>
    static Round RaceAndBack(GameRun run, Round round)
    {
        run.Click("_startRacingBtn");
        Assert.True(run.WaitFor(() => run.Scene == "racing", 10), run.Report());
        Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_settle") != null, 60), run.Report());
        Assert.True(run.WaitFor(() => GameRun.Label("_totalWin") == round.Won.ToString(), 5), run.Report());
        // The settle's rows (doubled in double odds) add up to the server's payout.
        Assert.Equal(round.Won, EngineHost.RootObjects.SelectMany(r => r.GetComponentsInChildren<UILabel>()).Where(l => l.name == "Label_Win" && l.text.Length > 0).Sum(l => long.Parse(l.text)));
        return WaitForRound(run, round, 30);
    }

    [Fact]
    public void TheHhrButtonEntersFreeBetsInDoubleOddsRaceSettleAtTwiceTheOddsThenBackAndToTheLobby()
    {
        using (var run = new GameRun())
        {
            Account acc = run.LoginAsGuest();
            run.Click("_btnHHR");
            Round round = WaitForRound(run);
            Assert.Equal(10, SeatOf(run).Table.Type);
            // hr_table row 10's stake.
            Assert.Equal(100, round.Stake);
            // The order came with the round, for the racing panel that preloads on it.
            Assert.True(run.WaitFor(() => Game.Gamble.GambleData.Instance.inGameRank.SequenceEqual(round.Order)), run.Report());
            Assert.Equal("3", GameRun.Label("_lastBetQuantity"));
            // Double odds has its own free bets; a bet on the horse the server drew first.
            run.Click("_ChangeToDoubleOddModeBtn");
            Assert.True(run.WaitFor(() => GameRun.Label("_lastBetQuantity") == "1"), run.Report());
            int winner = round.Order[0];
            run.Click("Btn_Bet_" + winner);
            Assert.True(run.WaitFor(() => GameRun.Label("_lastBetQuantity") == "0" && BetLabel(winner) == round.Stake.ToString()), run.Report());
            long money = acc.Player.Money;
            // The player takes their time: the racecourse preloaded at the round's open starts no race in the HHR scene.
            run.Do("wait 12");
            Assert.DoesNotContain("NullReferenceException", run.GameLog.ToString());
            RaceAndBack(run, round);
            // Twice stake × odds.
            Assert.Equal(2L * round.Stake * round.Odds[winner - 1] / 100, round.Won);
            Assert.Equal(money + round.Won, acc.Player.Money);
            Assert.Equal(acc.Player.Money.ToString(), GameRun.Label("_playerMoneyLabel"));
            // The lobby button waits for the racing scene's preload.
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("_returnLobbyBtn").GetComponent<UIButton>().isEnabled), run.Report());
            run.Click("_returnLobbyBtn");
            run.WaitForLobby();
            Assert.Empty(run.Server.Game.Seats);
        }
    }

    [Fact]
    public void TheRaceStartsOnlyWithEveryFreeBetPlacedAndOneThatWinsNothingPaysAConsolation()
    {
        using (var run = new GameRun())
        {
            Account acc = run.LoginAsGuest();
            run.Click("_btnHHR");
            Round round = WaitForRound(run);
            // Free bets left: the start is refused; none left: so is another bet.
            run.Click("Btn_Bet_" + round.Order[5]);
            Assert.True(run.WaitFor(() => GameRun.Label("_lastBetQuantity") == "2"), run.Report());
            run.Click("_startRacingBtn");
            Assert.True(run.WaitFor(() => Shown == SysMsg.GetMsgText(SysMsgID.HHRCanNotStart)), run.Report());
            run.Click("_middleBtn");
            run.Click("Btn_Bet_" + round.Order[4]);
            run.Click("Btn_Bet_" + round.Order[3]);
            Assert.True(run.WaitFor(() => GameRun.Label("_lastBetQuantity") == "0"), run.Report());
            run.Click("Btn_Bet_" + round.Order[0]);
            Assert.True(run.WaitFor(() => Shown == SysMsg.GetMsgText(SysMsgID.HHRNoFreeBetWhanBet)), run.Report());
            run.Click("_middleBtn");
            Assert.True(run.WaitFor(() => Shown == null), run.Report());
            Assert.Equal(3, round.Bets.Count);
            // Three losing horses: nothing won, a stake paid as consolation and told at the next round.
            long money = acc.Player.Money;
            RaceAndBack(run, round);
            Assert.Equal(0, round.Won);
            Assert.Equal(money + round.Stake, acc.Player.Money);
            Assert.True(run.WaitFor(() => Shown == string.Format(SysMsg.GetMsgText(SysMsgID.HHRConsolationPrize), round.Stake)), run.Report());
        }
    }
}
