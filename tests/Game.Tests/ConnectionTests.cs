using System;
using System.Linq;
using System.Net.Sockets;
using Game.Common;
using Game.Core.Common;
using Game.Core.Scene;
using Game.Net.NetCmd;
using GameServer;
using UnityEngine;
using Xunit;
using Account = GameServer.Account;
using Player = Game.Play.Player;

public class ConnectionTests
{
    static string Shown => GameRun.Label("_labelContent");
    static bool Shows(SysMsgID id) => Shown == SysMsg.GetMsgText(id);
    static bool OnServer(GameRun run, Account acc, int port = 0) =>
        run.Server.Game.Sessions.ToArray().Any(s => s.Account == acc && (port == 0 || s.Port == port));

    // OK on a log-in failure: its callback loads the log-in scene anew.
    static void OkToLogin(GameRun run)
    {
        SceneBase scene = SingletonBase<SceneManager>.Instance.CurScene;
        run.Click("_middleBtn");
        Assert.True(run.WaitFor(() => SingletonBase<SceneManager>.Instance.CurScene != scene && EngineHost.FindActiveByName("_frontendBtn") != null), run.Report());
    }

    static int WebLogIns(GameRun run) => run.ServerLog.ToString().Split("k=10&").Length - 1;
    static Seat SeatOf(GameRun run, Account acc)
    {
        lock (run.Server.Game) return run.Server.Game.Seats.Where(x => x.Key.Account == acc && run.Server.Game.Sessions.Contains(x.Key)).Select(x => x.Value).SingleOrDefault();
    }

    [Fact]
    public void ADroppedConnectionReconnectsAndReentersTheTable()
    {
        using (var run = new GameRun())
        {
            Account acc = run.LoginAsGuest();
            // An authcode the server no longer knows: it refuses the stored first packet, and the web log-in runs again by LastLoginMode.
            acc.Authcode = null;
            run.Server.Game.Drop(acc);
            Assert.True(run.WaitFor(() => Shows(SysMsgID.ConnectedInterruptReConnecting)), run.Report());
            Assert.True(run.WaitFor(() => OnServer(run, acc), 15), run.Report());
            Assert.Equal(2, WebLogIns(run));

            // At a table, after a move too, the stored first packet logs in again, and request 5 re-enters the table, where the seat
            // goes on with its round and bet to the race.
            run.Click("_bralenoBtn");
            run.Do("click cloneGameObjct(Clone) 1");
            Assert.True(run.WaitFor(() => run.Scene == "gamble" && SeatOf(run, acc)?.Round != null && Player.Instance.PlayerInfo.playerState == 1, 15), run.Report());
            Seat seat = SeatOf(run, acc);
            Round round = seat.Round;
            run.Click("Btn_Bet_1");
            Assert.True(run.WaitFor(() => round.Bets.Count == 1), run.Report());
            run.Server.Listen(GameRun.TcpPort + 1);
            run.Server.Game.Move(acc, "127.0.0.1", GameRun.TcpPort + 1);
            Assert.True(run.WaitFor(() => OnServer(run, acc, GameRun.TcpPort + 1)), run.Report());
            run.Server.Game.Drop(acc);
            Assert.True(run.WaitFor(() => Shows(SysMsgID.ConnectedInterruptReConnecting)), run.Report());
            Assert.True(run.WaitFor(() => OnServer(run, acc) && SeatOf(run, acc) == seat && run.Scene == "racing", 30), run.Report());
            Assert.Equal(round, seat.Round);
            Assert.Equal(2, WebLogIns(run));
        }
    }

    [Fact]
    public void KicksAndRefusedLogInsShowTheirMessages()
    {
        using (var run = new GameRun())
        {
            Account acc = run.LoginAsGuest();
            // (A kick while the lobby's loading screen still flies out loses its message: the deferred scene switch hides it.)
            run.Do("wait 2");
            run.Server.Game.Kick(acc);
            Assert.True(run.WaitFor(() => run.Scene == "login" && Shows(SysMsgID.ConnectionStop)), run.Report());
            run.Click("_middleBtn");
            Assert.True(run.WaitFor(() => Shown == null), run.Report());

            // The account held on another connection: the log-in ack says so.
            using (var other = new TcpClient("127.0.0.1", GameRun.TcpPort))
            {
                Assert.True(run.WaitFor(() => run.Server.Game.Sessions.Count == 1 && run.Server.Game.Sessions[0].Account == null), run.Report());
                run.Server.Game.Sessions[0].Account = acc;
                run.Click("_frontendBtn");
                Assert.True(run.WaitFor(() => Shows(SysMsgID.DuplicateLogin)), run.Report());
            }
            OkToLogin(run);
            acc.Locked = true;
            run.Click("_frontendBtn");
            Assert.True(run.WaitFor(() => Shows(SysMsgID.LOCK_ACC_MSG)), run.Report());
            OkToLogin(run);
            acc.Locked = false;
            run.Click("_frontendBtn");
            run.WaitForLobby();
            run.Do("wait 2");
            run.Server.Game.CloseAll();
            Assert.True(run.WaitFor(() => run.Scene == "maintenance" && Shows(SysMsgID.ServerClose)), run.Report());
        }
    }

    [Fact]
    public void ChangeTableMovesToTheServerItNamesOrLogsInAgain()
    {
        using (var run = new GameRun())
        {
            Account acc = run.LoginAsGuest();
            int port2 = GameRun.TcpPort + 1;
            run.Server.Listen(port2);
            run.Server.Game.Move(acc, "127.0.0.1", port2);
            Assert.True(run.WaitFor(() => OnServer(run, acc, port2)), run.Report());

            // No address: log in again (cmd 5) on the same connection, which brings the self data anew.
            acc.Player.Money = 77777;
            run.Server.Game.Move(acc, string.Empty, 0);
            Assert.True(run.WaitFor(() => GameRun.Label("_moneyLabel") == "77777"), run.Report());
            Assert.True(OnServer(run, acc, port2), run.Report());

            // At a table the move carries the seat: the player sits at the same table there, where the round in its red countdown
            // goes on to its race, and the next round comes after it; back in the lobby no message shows.
            run.Click("_bralenoBtn");
            run.Do("click cloneGameObjct(Clone) 1");
            Assert.True(run.WaitFor(() => run.Scene == "gamble" && SeatOf(run, acc)?.Round?.State == 2, 25), run.Report());
            Seat seat = SeatOf(run, acc);
            Round round = seat.Round;
            run.Server.Game.Move(acc, "127.0.0.1", GameRun.TcpPort);
            Assert.True(run.WaitFor(() => OnServer(run, acc, GameRun.TcpPort) && SeatOf(run, acc) == seat && run.Scene == "racing", 10), run.Report());
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_settle") != null, 60), run.Report());
            run.Click("_btnEnd");
            Assert.True(run.WaitFor(() => !SingletonBase<SceneManager>.Instance.isLoading && seat.Round != round
                && GameRun.Label("_screeningsNumber") == "[b]0" + seat.Round.Session + "[/b]", 15), run.Report());
            run.Click("_returnLobbyBtn");
            run.WaitForLobby();
            run.Do("wait 2");
            Assert.Null(Shown);
            Assert.DoesNotContain("NullReferenceException", run.GameLog.ToString());

            // To a server whose key packet is late, nothing goes before it: not the heartbeat, not the log-in.
            var late = new TcpListener(System.Net.IPAddress.Loopback, GameRun.TcpPort + 2);
            late.Start();
            run.Server.Game.Move(acc, "127.0.0.1", GameRun.TcpPort + 2);
            Assert.True(run.WaitFor(() => late.Pending()), run.Report());
            using (TcpClient client = late.AcceptTcpClient())
            {
                run.Do("wait 4");
                Assert.Equal(0, client.Available);
            }
            late.Stop();
        }
    }

    [Fact]
    public void LogInSchedulesTheRemindersAndRegistersForPush()
    {
        EtceteraAndroid.scheduledNotifications.Clear();
        using (var run = new GameRun())
        {
            Account acc = run.LoginAsGuest();
            Assert.True(run.WaitFor(() => acc.PushKey != null && acc.Language >= 0), run.Report());
            Assert.StartsWith("local-gcm-", acc.PushKey);
            Assert.Equal(SingletonBase<Player>.Instance.PlayerSetting.GetLanguageIndex(), acc.Language);

            var reminders = EtceteraAndroid.scheduledNotifications.OrderBy(n => n.requestCode).ToList();
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, reminders.Select(n => n.requestCode));
            Assert.Equal(SysMsg.GetMsgText(SysMsgID.PushLoginEveryDayDay1), reminders[0].subtitle);
            // Day 1 at 20:00.
            DateTime due = DateTime.Now.AddSeconds(reminders[0].secondsFromNow);
            Assert.Equal(DateTime.Today.AddDays(1).AddHours(20), due, TimeSpan.FromSeconds(5));
        }
    }

    [Fact]
    public void TheSessionHeartbeatStartsAtLogIn()
    {
        using (var run = new GameRun())
        {
            Account acc = run.LoginAsGuest();
            Assert.True(run.WaitFor(() => SingletonBase<Player>.Instance.PlayerSession.ServerTime != 0), run.Report());
            Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - SingletonBase<Player>.Instance.PlayerSession.ServerTime, 0, 10);

            // Kicked and logged in again, it still beats once each 3.1 s.
            int beats = 0;
            var beat = run.Server.Game.Handlers[NetSendCmd.CMD_HEARTBEAT_REQ];
            run.Server.Game.Handlers[NetSendCmd.CMD_HEARTBEAT_REQ] = (s, r) => { beats++; beat(s, r); };
            run.Do("wait 2");
            run.Server.Game.Kick(acc);
            Assert.True(run.WaitFor(() => run.Scene == "login" && Shows(SysMsgID.ConnectionStop)), run.Report());
            run.Click("_middleBtn");
            run.Click("_frontendBtn");
            run.WaitForLobby();
            beats = 0;
            run.Do("wait 9.5");
            Assert.InRange(beats, 2, 4);
        }
    }

    [Fact]
    public void ARaceStartWhileInTheBackgroundSendsThePlayerToTheLobby()
    {
        using (var run = new GameRun(s => { s.Game.BetSeconds = 4; s.Game.RedSeconds = 2; }))
        {
            Account acc = run.LoginAsGuest();
            run.Click("_bralenoBtn");
            run.Do("click cloneGameObjct(Clone) 1");
            Assert.True(run.WaitFor(() => run.Scene == "gamble" && !SingletonBase<SceneManager>.Instance.isLoading && SeatOf(run, acc)?.Round != null, 15), run.Report());
            Round round = SeatOf(run, acc).Round;
            // The round's race starts while the game is in the background.
            run.Do("pause 7");
            Assert.Equal(3, round.State);
            Assert.True(run.WaitFor(() => run.Scene == "lobby" && Shows(SysMsgID.MsgPauseTooLong), 10), run.Report());
            Assert.Null(SeatOf(run, acc));
        }
    }
}
