using System.Linq;
using Game.Common;
using Game.Core.Common;
using Game.Core.Design;
using Game.Core.Scene;
using Game.Design.Table;
using Game.Gamble;
using Game.Net.NetCmd;
using Game.Play.AutoBet;
using GameServer;
using UnityEngine;
using Xunit;
using Player = Game.Play.Player;

/// <summary>The lobby, the tables, betting rounds, auto-bet, offline bet and the race, against the server's rounds.</summary>
public class RaceTests
{
    const int TAIWAN = 2, HONG_KONG = 3, KOREA = 4, WORLD = 1;
    const string ITEM = "cloneGameObjct(Clone)";

    static string Shown => GameRun.Label("_labelContent");
    static string Text(SysMsgID id) => SysMsg.GetMsgText(id);
    static string TableName(int type) => SingletonBase<DesignTableManager>.Instance.GetDesignTable<TableListDesignTable>().GetTableName(type);

    /// <summary>Opens the lobby's table list if it is closed, then clicks the item of that type by the number typed input gives it.</summary>
    static string ClickTable(GameRun run, int type)
    {
        if (EngineHost.FindActiveByName("_bralenoBtn") != null) run.Click("_bralenoBtn");
        GameObject[] items = EngineHost.RootObjects.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).Where(g => g.name == ITEM).ToArray();
        int n = System.Array.FindIndex(items, g => g.transform.FindChild("Label_Region").GetComponent<UILabel>().text == TableName(type)) + 1;
        return run.Do("click " + ITEM + " " + n);
    }

    static void CloseMsg(GameRun run)
    {
        run.Click("_middleBtn");
        Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_sys_msg") == null), run.Report());
    }

    static Seat SeatOf(GameRun run) { lock (run.Server.Game) return run.Server.Game.Seats.Values.Single(); }

    /// <summary>Enters the table and waits for the round's countdown (the session number shows).</summary>
    static Round EnterTable(GameRun run, int type)
    {
        ClickTable(run, type);
        return WaitForRound(run);
    }

    static Round WaitForRound(GameRun run, Round after = null, float seconds = 20)
    {
        // Until the scene is enabled its loading screen takes the clicks.
        Assert.True(run.WaitFor(() => run.Scene == "gamble" && !SingletonBase<SceneManager>.Instance.isLoading && run.Server.Game.Seats.Count == 1 && SeatOf(run).Round != null && SeatOf(run).Round != after
            && GameRun.Label("_screeningsNumber") == "[b]0" + SeatOf(run).Round.Session + "[/b]", seconds), run.Report());
        return SeatOf(run).Round;
    }

    static void SendMoney(GameRun run, GameServer.Player p, long money)
    {
        p.Money = money;
        lock (run.Server.Game) run.Server.Game.Sessions.Single().Send(new Msg(NetRecvdMainCmd.PRT_UPDATE_PLAYER_MONEY).I64(money));
    }

    [Fact]
    public void TheLobbyListsTheServersTablesWithTheirNamesAndLevelsUnderThePlayersBanner()
    {
        using (var run = new GameRun(s => s.Game.TableTypes.Remove(9)))
        {
            Account acc = run.LoginAsGuest();
            // The lobby waited for the VIP info, and shows the banner; its BRALENO button opens one item per normal table the server lists.
            Assert.Equal(acc.Player.VipLevel, Player.Instance.PlayerVip.VipLevel);
            Assert.Equal(acc.Player.Level.ToString(), GameRun.Label("_levelLabel"));
            Assert.Null(EngineHost.FindActiveByName(ITEM));
            run.Click("_bralenoBtn");
            UILabel[] labels = EngineHost.RootObjects.SelectMany(r => r.GetComponentsInChildren<UILabel>()).Where(l => l.transform.parent.name == ITEM).ToArray();
            string[] names = labels.Where(l => l.name == "Label_Region").Select(l => l.text).ToArray();
            Assert.Equal(Enumerable.Range(2, 7).Select(TableName), names);
            string[] levels = labels.Where(l => l.name == "Label_Lv").Select(l => l.text).ToArray();
            Assert.Equal(Enumerable.Range(2, 7).Select(t => "LV " + SingletonBase<DesignTableManager>.Instance.GetDesignTable<TableListDesignTable>().GetTableLv(t)), levels);
        }
    }

    [Fact]
    public void EnteringATableChecksTheLevelTheMoneyAndTheServersAnswer()
    {
        using (var run = new GameRun())
        {
            Account acc = run.LoginAsGuest();
            // A table the server has closed: request 61, whose message then arms every item.
            run.Server.Game.Tables[HONG_KONG].Open = false;
            ClickTable(run, HONG_KONG);
            Assert.True(run.WaitFor(() => Shown == Text(SysMsgID.ErrorGameArea)), run.Report());
            CloseMsg(run);
            // Under the table's level: the message, and no request.
            ClickTable(run, KOREA);
            Assert.True(run.WaitFor(() => Shown == Text(SysMsgID.EnterFailLevelNotEnough)), run.Report());
            CloseMsg(run);
            // Less money than the minimum stake: the payment prompt.
            SendMoney(run, acc.Player, 1000);
            Assert.True(run.WaitFor(() => GameRun.Label("_moneyLabel") == "1000"), run.Report());
            ClickTable(run, TAIWAN);
            Assert.True(run.WaitFor(() => Shown == Text(SysMsgID.Bet_Money_Not_enought)), run.Report());
            CloseMsg(run);
            Assert.Empty(run.Server.Game.Seats);
            // Enough money: the server seats the player and the gamble scene opens.
            SendMoney(run, acc.Player, 100000);
            Assert.True(run.WaitFor(() => GameRun.Label("_moneyLabel") == "100000"), run.Report());
            ClickTable(run, TAIWAN);
            WaitForRound(run);
            Assert.Equal(TAIWAN, Player.Instance.PlayerInfo.gameType);
        }
    }

    [Fact]
    public void AServersRefusalKeepsTheGoldLock()
    {
        using (var run = new GameRun())
        {
            Account acc = run.LoginAsGuest();
            acc.Player.Level = 2;
            acc.Player.Money = 10000;
            run.Restart();
            run.WaitForLogin();
            run.Click("_frontendBtn");
            run.WaitForLobby();
            // The refusal's message arms the items again; a table of the player's level but over the money still asks for payment.
            run.Server.Game.Tables[HONG_KONG].Open = false;
            ClickTable(run, HONG_KONG);
            Assert.True(run.WaitFor(() => Shown == Text(SysMsgID.ErrorGameArea)), run.Report());
            CloseMsg(run);
            ClickTable(run, KOREA);
            Assert.True(run.WaitFor(() => Shown == Text(SysMsgID.Bet_Money_Not_enought)), run.Report());
            Assert.Empty(run.Server.Game.Seats);
        }
    }

    [Fact]
    public void ABettingRoundTakesBetsAndStakesAndRefusesWhatTheRulesForbid()
    {
        using (var run = new GameRun(s => s.Game.BetSeconds = 60))
        {
            Account acc = run.LoginAsGuest();
            Round round = EnterTable(run, TAIWAN);
            // The server's horses (horse_data names) and odds.
            var horses = SingletonBase<DesignTableManager>.Instance.GetDesignTable<HorseDataDesignTable>();
            Assert.Equal(horses.GetHorseDataName(round.Horses[0]), EngineHost.FindActiveByName("Group_Road1").transform.FindChild("Label_Name").GetComponent<UILabel>().text);
            Assert.Equal((round.Odds[Round.KeyIndex(25)] / 100f).ToString(), EngineHost.FindActiveByName("Btn_Bet_25").transform.FindChild("Label_Odd").GetComponent<UILabel>().text);
            // A higher stake, then a bet at it: the echo shows it on the horse and the money is the server's.
            run.Click("Btn_AddBetValue");
            Assert.True(run.WaitFor(() => round.Stake == GambleDefine.STAKE_VALUE_50000 && GambleData.Instance.GetBetValue() == round.Stake), run.Report());
            run.Click("Btn_Bet_3");
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("Btn_Bet_3").transform.FindChild("Label_BetMoney").GetComponent<UILabel>().text == "50000"), run.Report());
            Assert.True(run.WaitFor(() => GameRun.Label("_playerMoneyLabel") == acc.Player.Money.ToString()), run.Report());
            Assert.Equal(new[] { 3 }, round.Bets);
            // Once a bet stands the stake is refused.
            run.Click("Btn_AddBetValue");
            Assert.True(run.WaitFor(() => Shown == Text(SysMsgID.MsgCanNotChangeStake)), run.Report());
            CloseMsg(run);
            // A bet over the money left is refused with its message.
            SendMoney(run, acc.Player, 40000);
            Assert.True(run.WaitFor(() => GameRun.Label("_playerMoneyLabel") == "40000"), run.Report());
            run.Click("Btn_Bet_4");
            Assert.True(run.WaitFor(() => Shown == Text(SysMsgID.Bet_Money_Not_enought)), run.Report());
            Assert.Equal(new[] { 3 }, round.Bets);
            CloseMsg(run);

            // The world race (WHR): its own start and bet packets, echoed by prt 103. Leaving first gives back the bet not yet raced.
            SendMoney(run, acc.Player, 100000);
            run.Click("_returnLobbyBtn");
            run.WaitForLobby();
            Assert.True(run.WaitFor(() => GameRun.Label("_moneyLabel") == "150000"), run.Report());
            run.Click("_whrBtn");
            Round whr = WaitForRound(run, round);
            Assert.Equal(WORLD, SeatOf(run).Table.Type);
            run.Click("Btn_Bet_16");
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("Btn_Bet_16").transform.FindChild("Label_BetMoney").GetComponent<UILabel>().text == whr.Stake.ToString()), run.Report());
            Assert.Equal(new[] { 16 }, whr.Bets);
        }
    }

    [Fact]
    public void TheRaceRunsToTheSettleWhoseWinningsAreTheServersThenBackToTheTableAndTheLobby()
    {
        using (var run = new GameRun(s => s.Game.BetSeconds = 8))
        {
            Account acc = run.LoginAsGuest();
            Round round = EnterTable(run, TAIWAN);
            lock (run.Server.Game) acc.Player.Exp = 95;
            foreach (int bet in new[] { 1, 2, 3, 4, 5, 6, 12 }) run.Click("Btn_Bet_" + bet);
            Assert.True(run.WaitFor(() => round.Bets.Count == 7), run.Report());
            Assert.True(run.WaitFor(() => run.Scene == "racing", 20), run.Report());
            // The race runs from the server's data to the finish and the replay, then the settle.
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_settle") != null, 60), run.Report());
            Assert.Equal(round.Order, Object.FindObjectOfType<RacingMgr>().ranking.Take(6));
            Assert.True(run.WaitFor(() => GameRun.Label("_totalWin") == round.Won.ToString(), 5), run.Report());
            // The settle's rows: each bet that won, at stake × odds, adding up to the total.
            int[] rows = EngineHost.RootObjects.SelectMany(r => r.GetComponentsInChildren<UILabel>()).Where(l => l.name == "Label_Win" && l.text.Length > 0).Select(l => int.Parse(l.text)).ToArray();
            Assert.Equal(round.Won, rows.Sum());
            Assert.True(round.Won > 0);
            // Back at the table with the server's money; the bets' exp made a level, whose popup stays until closed; the bets and the winning single made their quests.
            WaitForRound(run, round);
            Assert.Equal(acc.Player.Money.ToString(), GameRun.Label("_playerMoneyLabel"));
            Assert.True(run.WaitFor(() => GameRun.Label("_lvLabel") == "2"), run.Report());
            run.Click("btnExitLevelUp");
            Assert.Equal(new[] { 3, 1 }, new[] { 1, 2 }.Select(id => Player.Instance.PlayerQuest.GetQuestData(id).progress));
            run.Click("_returnLobbyBtn");
            run.WaitForLobby();
            Assert.Empty(run.Server.Game.Seats);
        }
    }

    [Fact]
    public void AGodHorseRoundAndAJackpotDrawEachPayWhatTheirSettleShows()
    {
        using (var run = new GameRun(s => s.Game.BetSeconds = 6))
        {
            Account acc = run.LoginAsGuest();
            // Each round as the server's typed line race sets it, to its settle, whose total is what the server paid.
            Round Settle(Round round)
            {
                run.Click("Btn_Bet_1");
                run.Click("Btn_Bet_12");
                Assert.True(run.WaitFor(() => round.Bets.Count == 2), run.Report());
                Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_settle") != null, 60), run.Report());
                Assert.True(run.WaitFor(() => GameRun.Label("_totalWin") == round.Won.ToString(), 5), run.Report());
                return round;
            }
            run.Server.Game.SetNextRace(acc.Player, GambleData.RacingType.GodHorse, LotteryType.None);
            Round god = EnterTable(run, TAIWAN);
            int raceLog = run.GameLog.ToString().Length;
            Settle(god);
            // The replay's final-rank banners: the god horse, then the server's winner; no exception in the race.
            Assert.Equal(new[] { 7, god.Order[0] }.Select(h => "ingamenumber_" + h), new[] { "Banner_1", "Banner_2" }.Select(b => EngineHost.FindActiveByName(b)?.transform.FindChild("Sprite_Number").GetComponent<UISprite>().spriteName));
            Assert.DoesNotContain("Exception", run.GameLog.ToString().Substring(raceLog));
            run.Server.Game.SetNextRace(acc.Player, GambleData.RacingType.Normal, LotteryType.Bingo_five);
            run.Click("_btnEnd");
            Round jackpot = Settle(WaitForRound(run, god));
            Assert.True(god.Won > 0 && jackpot.JackpotWon > 0);
        }
    }

    [Fact]
    public void AutoBetReplaysTheLastRoundsBetsInTheNextRound()
    {
        using (var run = new GameRun(s => s.Game.BetSeconds = 6))
        {
            Account acc = run.LoginAsGuest();
            Round round = EnterTable(run, TAIWAN);
            run.Click("Btn_Bet_2");
            run.Click("Btn_Bet_35");
            run.Click("_btnOnlineBet");
            Assert.True(run.WaitFor(() => round.Bets.Count == 2 && Player.Instance.PlayerAutoBet.autoBetState == AutoBetState.OnlineAutoBet), run.Report());
            // The next round, after the race, gets the same bets with no click.
            Round next = WaitForRound(run, round, 70);
            Assert.True(run.WaitFor(() => next.Bets.Count == 2, 5), run.Report());
            Assert.Equal(new[] { 2, 35 }, next.Bets);
            Assert.Equal(AutoBetState.OnlineAutoBet, acc.Player.AutoBet);
        }
    }

    [Fact]
    public void OfflineBetGoesOnAwayFromTheTableListsItsResultsAndCancels()
    {
        using (var run = new GameRun(s => { s.Game.BetSeconds = 30; s.Game.OfflineRoundSeconds = 1; }))
        {
            Account acc = run.LoginAsGuest();
            // Under level 10 it is refused; the server's level 10 player may.
            EnterTable(run, TAIWAN);
            run.Click("_btnOfflineBet");
            Assert.True(run.WaitFor(() => Shown == Text(SysMsgID.CanNoObMsg)), run.Report());
            acc.Player.Level = 10;
            run.Restart();
            run.WaitForLogin();
            run.Click("_frontendBtn");
            run.WaitForLobby();
            Round round = EnterTable(run, TAIWAN);
            run.Click("Btn_Bet_4");
            run.Click("_btnOfflineBet");
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_ob_explain") != null && Player.Instance.PlayerAutoBet.autoBetState == AutoBetState.OfflineAutoBet), run.Report());
            Assert.Equal(new[] { 4 }, round.Bets);
            run.Click("_returnLobbyBtn");
            run.WaitForLobby();
            // The server bets each round away from the table; the lobby's button lists them.
            OfflineBet ob = acc.Player.OfflineBet;
            Assert.True(run.WaitFor(() => { lock (run.Server.Game) return ob.Results.Count >= 2; }), run.Report());
            // The game closed and started again: the log-in tells of the offline bet.
            run.Restart(true);
            run.WaitForLogin();
            run.Click("_frontendBtn");
            run.WaitForLobby();
            run.Click("_btnOfflineBet");
            Assert.True(run.WaitFor(() => Player.Instance.PlayerOfflineBet.IsDataReady && GameRun.Label("_labelBetQ") == "1"), run.Report());
            Assert.Equal(round.Stake.ToString(), GameRun.Label("_labelStakeValue"));
            Assert.Equal(string.Format(SysMsg.GetMsgTextByIndex((int)SysMsgID.OfflineBetTable), TableName(TAIWAN)), GameRun.Label("_labelTital"));
            string[] sessions = EngineHost.RootObjects.SelectMany(r => r.GetComponentsInChildren<UILabel>()).Where(l => l.name == "_labelSession" && l.text.Length > 0).Select(l => l.text).ToArray();
            Assert.Equal(Player.Instance.PlayerOfflineBet.obRacingResultDatas.Select(d => d.session.ToString()), sessions);
            Assert.Equal(ob.Results.Take(sessions.Length).Select(r => r.Session.ToString()), sessions);
            // Cancel: the server stops and says so.
            run.Click("_btnCancelOfflineBet");
            Assert.True(run.WaitFor(() => Player.Instance.PlayerAutoBet.autoBetState == AutoBetState.None), run.Report());
            Assert.Null(acc.Player.OfflineBet);
        }
    }
}
