using System.Linq;
using Game.Common;
using Game.Core.Common;
using Game.Core.Gui.Panel;
using Game.Gui.Panel;
using Game.Option.Friend;
using Game.Option.Mail;
using GameServer;
using UnityEngine;
using Xunit;
using Player = GameServer.Player;

/// <summary>Friends, mail, quests, ranking, WHR, VIP, sign-in, activities, bulletins and winner banners, from the lobby.</summary>
public class SocialTests
{
    /// <summary>Another player the server knows.</summary>
    static Account Rider(GameRun run, string gid, string nickname)
    {
        lock (run.Server.Game)
        {
            Account a = run.Server.Game.AddAccount(gid, "secret");
            a.Player = new Player { Nickname = nickname };
            return a;
        }
    }

    static void Befriend(GameRun run, Account a, Account b)
    {
        lock (run.Server.Game) { a.Player.Friends.Add(b.Gid); b.Player.Friends.Add(a.Gid); }
    }

    /// <summary>Clicks an object once it shows and its panel has bound its clicks (a frame later).</summary>
    static void Tap(GameRun run, string name)
    {
        Assert.True(run.WaitFor(() => EngineHost.FindActiveByName(name) != null), run.Report());
        run.Do("wait 0.1");
        run.Do("click " + name);
    }

    static T Panel<T>(string name) where T : PanelBase => SingletonBase<PanelManager>.Instance.GetPanel(name) as T;
    static bool Open(string name) => Panel<PanelBase>(name) != null && Panel<PanelBase>(name).gameObject.activeInHierarchy;
    static string[] Labels(Component root, string name) =>
        root.GetComponentsInChildren<UILabel>().Where(l => l.name == name && l.gameObject.activeInHierarchy && l.text.Length > 0).Select(l => l.text).ToArray();
    static string Message => GameRun.Label("_labelContent");
    static Game.Play.Player Me => SingletonBase<Game.Play.Player>.Instance;

    [Fact]
    public void FriendsListGiftAndAddByGid()
    {
        using (var run = new GameRun())
        {
            Account bob = Rider(run, "G_bob", "Bob"), carol = Rider(run, "G_carol", "Carol");
            Account me = run.LoginAsGuest();
            Befriend(run, me, bob);

            Tap(run, "_btnFriend");
            Assert.True(run.WaitFor(() => Open("panel_friend") && Labels(Panel<PanelFriend>("panel_friend"), "_nameLabel").Contains("Bob")), run.Report());
            Assert.True(run.WaitFor(() => GameRun.Label("_recmdFriend") == "Carol"), run.Report());
            // The log-in brought the recommendation that the page reads as it first opens.
            Assert.DoesNotContain("ArgumentNullException", run.GameLog.ToString());

            // The daily gift: choose every friend who can take one, send; the gift waits in Bob's mail.
            Tap(run, "Btn_Left_Gift");
            Tap(run, "_btnChooseAll");
            Tap(run, "_btnConfirm");
            Assert.True(run.WaitFor(() => Message == SysMsg.GetMsgText(SysMsgID.SendGiftSuccess)), run.Report());
            Assert.True(run.WaitFor(() => bob.Player.Mails.Any(m => m.From == me.Gid && m.Money == GameState.DAILY_GIFT)), run.Report());

            // Add Carol by her GID: she gets the request as mail, the ack shows.
            Tap(run, "_middleBtn");
            Tap(run, "Btn_Left_Friendadd");
            run.Do("type _friendgidLabel " + carol.Gid);
            Tap(run, "_btnTypeIn");
            Assert.True(run.WaitFor(() => Message == SysMsg.GetMsgText(SysMsgID.InviteFriendSuccess)), run.Report());
            Assert.Contains(carol.Player.Mails, m => m.From == me.Gid);
            // The invite counts for the invite-a-friend quest.
            Assert.Equal(1, me.Player.Quests.First(q => q.Id == 3).Progress);
        }
    }

    [Fact]
    public void MailIsReadAcceptedAndClaimed()
    {
        using (var run = new GameRun())
        {
            Account bob = Rider(run, "G_bob", "Bob"), carol = Rider(run, "G_carol", "Carol");
            Account me = run.LoginAsGuest();
            Befriend(run, me, bob);
            long money = me.Player.Money;
            lock (run.Server.Game)
            {
                run.Server.Game.SendMail(me, new Mail { From = bob.Gid, Kind = GameState.MAIL_GIFT, Buttons = GameState.BTN_RECEIVE, Money = 700 });
                run.Server.Game.SendMail(me, new Mail { From = carol.Gid, Kind = GameState.MAIL_FRIEND, Buttons = GameState.BTN_YES_NO });
            }
            uint giftId = me.Player.Mails[0].Id;

            Tap(run, "_btnOptions");
            Tap(run, "_btnMail");
            Assert.True(run.WaitFor(() => Open("panel_mail") && Labels(Panel<PanelMail>("panel_mail"), "_describeLabel").Length == 2), run.Report());
            MailDataBase gift = Me.PlayerMail.GetMailData(giftId);
            Assert.Equal(bob.Gid, gift.FromGid);
            Assert.Equal(700UL, gift.Money);
            Assert.Equal(me.Player.Mails[0].Expiry, gift.Deadtime);
            Assert.Contains("Bob", Labels(Panel<PanelMail>("panel_mail"), "_describeLabel")[0]);

            // Claim the gift: the server takes that mail away and pays; the money shows.
            Tap(run, "_btnResponse");
            Assert.True(run.WaitFor(() => Me.PlayerInfo.money == money + 700), run.Report());
            Assert.Equal(money + 700, me.Player.Money);
            Assert.DoesNotContain(me.Player.Mails, m => m.Id == giftId);

            // Accept Carol's request: friends on both sides.
            Tap(run, "_btnYes");
            Assert.True(run.WaitFor(() => me.Player.Friends.Contains(carol.Gid) && carol.Player.Friends.Contains(me.Gid)), run.Report());
            Assert.Empty(me.Player.Mails);
        }
    }

    [Fact]
    public void AReachedQuestIsClaimedWithItsCoins()
    {
        using (var run = new GameRun())
        {
            Account me = run.LoginAsGuest();
            Quest invite = me.Player.Quests.First(q => q.Id == 3);
            lock (run.Server.Game) invite.Progress = invite.Goal;
            long money = me.Player.Money;

            Tap(run, "_btnQuest");
            Assert.True(run.WaitFor(() => Open("panel_quest") && Labels(Panel<PanelQuest>("panel_quest"), "_questName").Length == 3), run.Report());
            Assert.Contains(Me.PlayerQuest.GetQuestData(3).questName, Labels(Panel<PanelQuest>("panel_quest"), "_questName"));

            // The reached quest's button, then the banner's: the server pays and drops the quest from the list.
            Tap(run, "_btnGet");
            Tap(run, "_middleBtn");
            Assert.True(run.WaitFor(() => Me.PlayerInfo.money == money + invite.Reward), run.Report());
            Assert.True(invite.Got);
            Assert.Equal(invite.Reward.ToString(), GameRun.Label("_effectLabel"));
            Assert.True(run.WaitFor(() => Labels(Panel<PanelQuest>("panel_quest"), "_questName").Length == 2), run.Report());
        }
    }

    [Fact]
    public void RankingShowsBothBoardsAndPaysTheLastPeriodOnce()
    {
        using (var run = new GameRun())
        {
            Account[] riders = { Rider(run, "G_bob", "Bob"), Rider(run, "G_carol", "Carol"), Rider(run, "G_dave", "Dave") };
            Account me = run.LoginAsGuest();
            lock (run.Server.Game)
            {
                for (int i = 0; i < riders.Length; i++)
                {
                    Befriend(run, me, riders[i]);
                    riders[i].Player.FriendScore = riders[i].Player.WorldScore = (ulong)(300 - 100 * i);
                }
                me.Player.FriendScore = me.Player.WorldScore = 50;
            }
            // The period closes with the player fourth among friends; the new one starts from the same scores.
            run.Server.Game.CloseRankPeriod();
            lock (run.Server.Game)
            {
                for (int i = 0; i < riders.Length; i++) riders[i].Player.FriendScore = riders[i].Player.WorldScore = (ulong)(300 - 100 * i);
                me.Player.FriendScore = me.Player.WorldScore = 50;
            }
            long money = me.Player.Money;

            Tap(run, "_btnRanking");
            Assert.True(run.WaitFor(() => Open("panel_ranking") && Labels(Panel<PanelRanking>("panel_ranking"), "_names").Length == 4), run.Report());
            Assert.Equal(new[] { "Bob", "Carol", "Dave", "Guest" }, Labels(Panel<PanelRanking>("panel_ranking"), "_names"));

            Tap(run, "_btnGetReward");
            Assert.True(run.WaitFor(() => Message == SysMsg.GetMsgText(SysMsgID.RankRewardAckSuccess)), run.Report());
            Assert.True(run.WaitFor(() => Me.PlayerInfo.money == money + 1000), run.Report());
            Tap(run, "_middleBtn");
            Tap(run, "_btnGetReward");
            Assert.True(run.WaitFor(() => Message == SysMsg.GetMsgText(SysMsgID.RankRewardAckGetted)), run.Report());
            Assert.Equal(money + 1000, me.Player.Money);

            // The world board: every player the server knows.
            Tap(run, "_middleBtn");
            Tap(run, "Btn_WorldRank");
            Assert.True(run.WaitFor(() => Labels(Panel<PanelRanking>("panel_ranking"), "_names").Length == 4
                && Me.PlayerRank.GetRankList(Game.Play.Rank.PlayerRank.RANK_TYPE_WORLD).Count == 4), run.Report());
            // Everyone else a friend: no one to recommend (GID "0"), and the friend list shows them all.
            Tap(run, "_btnFriend");
            Assert.True(run.WaitFor(() => Open("panel_friend") && Labels(Panel<PanelFriend>("panel_friend"), "_nameLabel").Length == 3), run.Report());
            Assert.Equal("0", Me.PlayerFriend.RecmdFriend);
        }
    }

    [Fact]
    public void VipShowsTheLevelPaymentAndRates()
    {
        using (var run = new GameRun())
        {
            Account me = run.LoginAsGuest();
            lock (run.Server.Game) { me.Player.VipLevel = 2; me.Player.VipPaid = 3000; }

            Tap(run, "_btnOptions");
            Tap(run, "_btnVip");
            Assert.True(run.WaitFor(() => Open("panel_vip") && GameRun.Label("_vipProgressBarLabel") == "30/50"), run.Report());
            Assert.Equal("2", GameRun.Label("_vipIconSpriteNum"));
            // Each level's rates from vip_setting: level 2 sends and receives gifts at 120%.
            Game.Option.Vip.VipSample two = Panel<PanelVip>("panel_vip").GetComponentsInChildren<Game.Option.Vip.VipSample>().First(v => v.VipLevel == 2);
            Assert.Equal(string.Format(SysMsg.GetMsgText(SysMsgID.SIGN_VIP_RATE), 120), Labels(two, "Rate0")[0]);
        }
    }

    [Fact]
    public void DailySignInIsCreditedAndStamped()
    {
        using (var run = new GameRun())
        {
            long start = GameState.START_MONEY;
            Account me = run.LoginAsGuest();
            // The first log-in of the day signs in: the server pays day 1 of the sign table, and the lobby is to open the board.
            Assert.Equal(1, me.Player.SignDays);
            Assert.Equal(start + 1000, me.Player.Money);
            Assert.True(Me.PlayerSetting.ShouldShowSign);

            Tap(run, "_btnOptions");
            Tap(run, "_btnSign");
            Assert.True(run.WaitFor(() => Open("panel_sign") && GameRun.Label("_rewardToday") == "1000"), run.Report());
            Assert.Equal(string.Format(SysMsg.GetMsgTextByIndex(346), 1), GameRun.Label("_loginDays"));
            Game.Option.Sign.SignTag[] tags = Panel<PanelSign>("panel_sign").GetComponentsInChildren<Game.Option.Sign.SignTag>();
            Assert.True(tags[0].Opened);
            Assert.False(tags[1].Opened);
            Assert.Equal(System.DateTime.DaysInMonth(System.DateTime.Now.Year, System.DateTime.Now.Month), tags.Count(t => t.gameObject.activeSelf));
        }
    }

    [Fact]
    public void BulletinsPushedAtLogInAndInTheLobbyShow()
    {
        using (var run = new GameRun())
        {
            run.LoginAsGuest();
            // Pushed while in the lobby: kept with the one the log-in brought.
            run.Server.Game.SetBulletin(2, true);
            Assert.True(run.WaitFor(() => Me.PlayerBulletin.GetBulletins().Count == 2), run.Report());

            Tap(run, "_btnOptions");
            Tap(run, "_btnBulletin");
            var table = SingletonBase<Game.Core.Design.DesignTableManager>.Instance.GetDesignTable<Game.Design.Table.BulletinDesignTable>();
            Assert.True(run.WaitFor(() => Open("panel_bulletin") && GameRun.Label("describe") == table.GetBulletinDescribe(1) + "\n\n" + table.GetBulletinDescribe(2) + "\n\n"), run.Report());
        }
    }

    [Fact]
    public void WinnerBannersShowRealAndMadeUpWinners()
    {
        using (var run = new GameRun())
        {
            Account bob = Rider(run, "G_bob", "Bob");
            run.LoginAsGuest();
            run.Server.Game.AnnounceWin(bob, 250000, 25, 0, 10000);
            Assert.True(run.WaitFor(() => GameRun.Label("_nickName") == "Bob" && GameRun.Label("_winMoney") == "250000"), run.Report());
            Assert.Equal(string.Format(SysMsg.GetMsgTextByIndex(332), 25), GameRun.Label("_winMsg"));

            // A made-up winner waits for the banner, then shows a name built from name_auto.
            run.Server.Game.AnnounceDummyWin();
            Assert.True(run.WaitFor(() => GameRun.Label("_nickName") != "Bob" && !string.IsNullOrEmpty(GameRun.Label("_nickName")), 10), run.Report());
        }
    }

    [Fact]
    public void WhrNoticeLeagueTableAndOvertake()
    {
        Account bob = null, carol = null;
        using (var run = new GameRun(s =>
        {
            s.Game.WhrStart = System.DateTime.Now.AddHours(1);
            s.Game.WhrEnd = System.DateTime.Now.AddHours(3);
        }))
        {
            bob = Rider(run, "G_bob", "Bob");
            carol = Rider(run, "G_carol", "Carol");
            lock (run.Server.Game) { bob.Player.WhrScore = 300; carol.Player.WhrScore = 100; }
            Account me = run.LoginAsGuest();
            Assert.Equal(Game.Play.Gamble.WHRState.Wait_to_Open, Me.PlayerGamble.GetWhrNearlyData().GetWhrState);
            // A second table opening later is not the nearest, until the first table's start moves past it.
            Session session = run.Server.Game.Sessions.Single();
            session.Send(new Msg(Game.Net.NetCmd.NetRecvdMainCmd.PRT_WHR_OPEN_TIME).U8(2).I32(7200).I32(9000));
            Assert.True(run.WaitFor(() => Me.PlayerGamble.whrDataList.Count == 2), run.Report());
            Assert.Equal(1, Me.PlayerGamble.GetWhrNearlyData().gameTableID);
            session.Send(new Msg(Game.Net.NetCmd.NetRecvdMainCmd.PRT_WHR_OPEN_TIME).U8(1).I32(8000).I32(9000));
            Assert.True(run.WaitFor(() => Me.PlayerGamble.GetWhrNearlyData().gameTableID == 2), run.Report());

            // Before it opens, the WHR button brings the notice.
            Tap(run, "_whrBtn");
            Assert.True(run.WaitFor(() => Open("panel_whr_open_msg") && !string.IsNullOrEmpty(GameRun.Label("_labelGoMsg"))), run.Report());

            // The league table: the server's WHR scores, best first, with each rank's reward.
            Tap(run, "_btnWHRRank");
            Assert.True(run.WaitFor(() => Open("panel_rank_st") && Labels(Panel<PanelRankSt>("panel_rank_st"), "_labelName").Length == 2), run.Report());
            Assert.Equal(new[] { "Bob", "Carol" }, Labels(Panel<PanelRankSt>("panel_rank_st"), "_labelName"));
            Assert.Equal(new[] { "300", "100" }, Labels(Panel<PanelRankSt>("panel_rank_st"), "_labelScores"));

            // A friend's win lifts him past the player: the banner tells of it.
            Befriend(run, me, bob);
            lock (run.Server.Game) me.Player.FriendScore = 200;
            run.Server.Game.AddWinScore(bob, 500);
            Assert.True(run.WaitFor(() => GameRun.Label("_nickName") == "Bob" && GameRun.Label("_winMsg") == SysMsg.GetMsgTextByIndex(124)), run.Report());
        }
    }

    [Fact]
    public void AWorldRaceWinRaisesTheTopRankAndTheRankUp()
    {
        using (var run = new GameRun(s => s.Game.BetSeconds = 8))
        {
            Account bob = Rider(run, "G_bob", "Bob");
            Account me = run.LoginAsGuest();
            Befriend(run, me, bob);
            lock (run.Server.Game) bob.Player.FriendScore = 1;

            // Every single on the world race: one wins, which puts the player first in the league and past Bob.
            Tap(run, "_whrBtn");
            Assert.True(run.WaitFor(() => run.Scene == "gamble" && !SingletonBase<Game.Core.Scene.SceneManager>.Instance.isLoading && GameRun.Label("_screeningsNumber")?.Length > 0, 20), run.Report());
            for (int bet = 1; bet <= 6; bet++) run.Click("Btn_Bet_" + bet);
            Assert.True(run.WaitFor(() => Me.PlayerRank.GetRankStData(Game.Play.Rank.PlayerRank.RANK_TYPE_GG)?.myRank == 1, 15), run.Report());
            Assert.Equal(me.Player.WhrScore, me.Player.FriendScore);

            // After the race the next round shows the new top rank.
            Assert.True(run.WaitFor(() => run.Scene == "gamble" && Open("panel_rank_top") && GameRun.Label("_myRankLabel") == "1", 90), run.Report());
            // Back in the lobby, the rank-up shows Bob passed.
            Tap(run, "_returnLobbyBtn");
            Assert.True(run.WaitFor(() => Open("panel_rankup") && Labels(Panel<PanelRankUp>("panel_rankup"), "_nickNameLabel").Contains("Bob"), 15), run.Report());
        }
    }

    [Fact]
    public void TheWorldRaceEndingAtItsTableShowsTheMilestone()
    {
        using (var run = new GameRun(s => { s.Game.BetSeconds = 5; s.Game.WhrEnd = System.DateTime.Now.AddSeconds(30); }))
        {
            Account bob = Rider(run, "G_bob", "Bob");
            lock (run.Server.Game) bob.Player.WhrScore = 300;
            run.LoginAsGuest();
            Tap(run, "_btnWHRRank");
            Assert.True(run.WaitFor(() => Open("panel_rank_st") && Labels(Panel<PanelRankSt>("panel_rank_st"), "_labelName").Length == 1), run.Report());
            Tap(run, "_btnClose");
            Tap(run, "_whrBtn");

            // The race ends while the player is at its table: the next round shows the league's top, and closing it goes back to the lobby.
            Assert.True(run.WaitFor(() => Open("panel_rankmilestone") && Labels(Panel<PanelBase>("panel_rankmilestone"), "Label_NickName").SequenceEqual(new[] { "Bob" }), 120), run.Report());
            Tap(run, "_btnClose");
            Tap(run, "_middleBtn");
            Assert.True(run.WaitFor(() => run.Scene == "lobby", 15), run.Report());
            // The league's first gets the first rank's reward by mail.
            lock (run.Server.Game) Assert.Contains(bob.Player.Mails, m => m.Kind == GameState.MAIL_RANK_REWARD && m.Money == 10000);
        }
    }

    [Fact]
    public void ActivitiesTheBestFriendCodeAndARewardTaken()
    {
        using (var run = new GameRun())
        {
            Account master = Rider(run, "G_master", "Master");
            Account me = run.LoginAsGuest();
            long money = me.Player.Money;

            // A new player's event centre opens on the best-friend code, after the server's activities (107) made their buttons.
            Tap(run, "_btnEvent");
            Assert.True(run.WaitFor(() => GameRun.Label("_playerGIDLable") == me.Gid), run.Report());
            Assert.NotNull(EngineHost.FindActiveByName("Btn_Activity_1"));
            Assert.NotNull(EngineHost.FindActiveByName("Btn_Activity_6"));
            run.Do("type _inputaAddBestFriendId " + master.Gid);
            Tap(run, "_btnDetermine");
            Tap(run, "_leftBtn");
            Assert.True(run.WaitFor(() => GameRun.Label("_labelBindingFriendName") == "Master"), run.Report());
            Assert.Equal(master.Gid, me.Player.Teacher);
            Assert.Equal(1, master.Player.Apprentices);

            // The seven-day log-in's rewards (108); day 1 is reached by today's sign-in.
            Tap(run, "_middleBtn");
            Tap(run, "Btn_Activity_1");
            Assert.True(run.WaitFor(() => Labels(Panel<PanelActivity>("panel_activity"), "Label_Reward_Quantity").Length == 7), run.Report());
            Assert.Contains("10000", Labels(Panel<PanelActivity>("panel_activity"), "Label_Reward_Quantity"));
            // Day 1's button (the host's click, on that row's own button).
            EngineHost.FindActiveByName("1_Day_Reward").transform.Find("Btn_GetReward").gameObject.SendMessage("OnClick");
            Assert.True(run.WaitFor(() => Me.PlayerInfo.money == money + 1000), run.Report());
            Assert.Equal(money + 1000, me.Player.Money);

            // The level-up event's rewards (108), one row a level.
            Tap(run, "Btn_Activity_6");
            Assert.True(run.WaitFor(() => Labels(Panel<PanelActivity>("panel_activity"), "Label_RewardValue").OrderBy(x => x.Length).SequenceEqual(new[] { "5000", "10000" })), run.Report());
            Assert.Contains(string.Format(SysMsg.GetMsgTextByIndex(311), 2), Labels(Panel<PanelActivity>("panel_activity"), "Label_NeedPaymentValue"));

            // The next log-in brings the best friend: the code is not asked again.
            run.Restart();
            run.WaitForLogin();
            run.Click("_frontendBtn");
            run.WaitForLobby();
            Assert.Equal(master.Gid, Me.PlayerFriend.teacherGID);
            Tap(run, "_btnEvent");
            Assert.True(run.WaitFor(() => GameRun.Label("_labelBindingFriendName") == "Master" && EngineHost.FindActiveByName("_btnDetermine") == null), run.Report());
        }
    }
}
