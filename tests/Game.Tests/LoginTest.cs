using System.IO;
using Game.Common;
using Game.Conf;
using Game.Core.Common;
using Game.Core.Conf;
using Game.Core.Scene;
using Game.Play;
using Game.Play.Info;
using Account = GameServer.Account;
using UnityEngine;
using Xunit;

public class LoginTest
{
    [Fact]
    public void GuestQuickStartMakesAnAccountSavesItAndReachesTheLobby()
    {
        using (var run = new GameRun())
        {
            run.WaitForLogin();
            run.Click("_frontendBtn");
            // The account record shows the trial account the web frontend made.
            Assert.True(run.WaitFor(() => !string.IsNullOrEmpty(GameRun.Label("_loginAccLabel"))), run.Report());
            Account acc = run.Server.Game.FindAccount(GameRun.Label("_loginAccLabel"));
            Assert.NotNull(acc);
            Assert.Equal(acc.Password, GameRun.Label("_loginPwdLabel"));
            Assert.Contains(acc.Gid, PlayerPrefs.GetString("acc_info"));
            Assert.Contains(acc.Password, File.ReadAllText(run.PrefsPath));

            run.Click("_gameStartBtn");
            run.WaitForLobby();
            // The banner shows the self data the game server sent.
            PlayerInfo info = SingletonBase<Player>.Instance.PlayerInfo;
            Assert.Equal(acc.Player.Nickname, info.nickname);
            Assert.True(run.WaitFor(() => GameRun.Label("_nameLabel") == info.nickname && GameRun.Label("_moneyLabel") == info.money.ToString()), run.Report());
            Assert.Equal(acc.AccountNo, SingletonBase<Player>.Instance.PlayerAcc.InGameAccount);
        }
    }

    [Fact]
    public void TheSavedAccountLogsInAgainAndAWrongPasswordIsRefused()
    {
        using (var run = new GameRun())
        {
            Account acc = run.LoginAsGuest();
            string password = acc.Password;

            // Next start, with the password changed on the server: the saved one is refused with the failure message.
            acc.Password = "changed";
            run.Restart();
            run.WaitForLogin();
            run.Click("_frontendBtn");
            string refused = SysMsg.GetMsgText(SysMsgID.LoginGIDAccPwdError);
            Assert.True(run.WaitFor(() => GameRun.Label("_labelContent") == refused), run.Report());

            // With the right password the quick start logs in with the saved account (md5 of gid and password).
            // The player has a nickname by now: the lobby opens the bulletin, which closes the loading panel.
            acc.Password = password;
            acc.Player.Nickname = "Rider";
            run.Click("_middleBtn");
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_sys_msg") == null), run.Report());
            run.Click("_frontendBtn");
            run.WaitForLobby();
            Assert.Single(run.Server.Game.Accounts);
            Assert.Equal(acc.AccountNo, SingletonBase<Player>.Instance.PlayerAcc.InGameAccount);
            Assert.Equal(acc.Player.Nickname, GameRun.Label("_nameLabel"));
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_bulletin") != null
                && !SingletonBase<SceneManager>.Instance.IsShowHorseLoading()), run.Report());
        }
    }

    [Fact]
    public void TheInternalAccountLogsInStraightToTheGameServer()
    {
        using (var run = new GameRun(s => s.Game.AddAccount("tester001", "PASSWORD_PLACEHOLDER")))
        {
            // A development build's patch_config: the internal-account button shows.
            SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance().ApkDevMode = APK_DEV_MODE.Develop;
            run.WaitForLogin();
            run.Click("_interanlAccBtn");
            run.WaitForLobby();
            Assert.Equal(run.Server.Game.FindAccount("tester001").Player.Nickname, GameRun.Label("_nameLabel"));
            Assert.Equal("tester001", SingletonBase<Player>.Instance.PlayerInfo.GID);
            Assert.DoesNotContain("k=10", run.ServerLog.ToString());
        }
    }
}
