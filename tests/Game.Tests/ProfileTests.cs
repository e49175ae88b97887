/*
 * Runs each player-facing flow end to end: a GameRun starts the client against a game server whose
 * accounts, shop and timers a constructor lambda can seed first. The tests then drive the UI
 * through named buttons, typed input, Escape key presses and short waits, and check both the
 * client's labels and Player singleton and the server's Account records. Shared helpers log in as
 * the seeded "rider000001" account, open panels, dismiss message boxes and walk into a table, and
 * each expects the scene left by the step before it. Static state that outlives a run (Facebook
 * events and token, the launch URL, the gallery file, PlayerPrefs) is reset by the tests that
 * touch it, the static fields in finally blocks.
 */
using System.IO;
using System.Linq;
using Game.Common;
using Game.Conf;
using Game.Core.Conf;
using Game.Core.Data;
using Game.Core.Design;
using Game.Core.Scene;
using Game.Design.Table;
using Game.Account;
using Game.Core.Common;
using GameServer;
using UnityEngine;
using Xunit;
using Player = Game.Play.Player;

/// <summary>The player's own jobs: accounts, Facebook, profile and settings.</summary>
public class ProfileTests
{
    static string Msg(SysMsgID id) => SysMsg.GetMsgText(id);

    /// <summary>
    /// Waits for the message box to show the text for id, presses its middle button, then waits
    /// until the box is gone, so the caller's next click cannot land on the closing box.
    /// </summary>
    static void ShowsMessage(GameRun run, SysMsgID id)
    {
        // An id with no text would match an empty label before any box opens and pass at once, so
        // the text must be non-empty.
        Assert.NotEmpty(Msg(id));
        Assert.True(run.WaitFor(() => GameRun.Label("_labelContent") == Msg(id)), run.Report());
        run.Click("_middleBtn");
        Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_sys_msg") == null), run.Report());
    }

    /// <summary>Logs in with a named account whose player has a name (no nickname prompt), and waits for the lobby's panels to start.</summary>
    static Account LoginAsRider(GameRun run)
    {
        run.WaitForLogin();
        // Switches the login screen to the account form; the input field only exists once the form
        // is active, hence the wait that follows.
        run.Click("_accLoginBtn");
        Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("_inputAcc") != null), run.Report());
        run.Do("type _inputAcc rider000001");
        run.Do("type _inputPwd pw");
        run.Click("_gameStartBtn");
        run.WaitForLobby();
        // The lobby's start-up popups (sign-in, bulletin, payment...) come one after another: Escape closes each.
        var current = typeof(SceneBase).GetField("curSubScene", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        // Polls every 0.1 s: each poll that finds a sub-scene open presses Escape and resets quiet
        // to 0, and each poll with none adds 1. The loop ends after 10 quiet polls in a row (about
        // one second with no popup) or after 200 polls (about 20 s) in all. For example, a
        // bulletin followed by a sign-in popup costs two Escapes, then ten quiet polls.
        for (int quiet = 0, i = 0; quiet < 10 && i < 200; i++)
        {
            run.Do("wait 0.1");
            // curSubScene is a private field of SceneBase read through reflection; null on the
            // current scene means no popup is open.
            if (current.GetValue(SingletonBase<SceneManager>.Instance.CurScene) == null) quiet++;
            else { quiet = 0; run.Do("key Escape"); }
        }
        // Returns the server's record rather than the client's data, so callers can check what the
        // server stored.
        return run.Server.Game.FindAccount("rider000001");
    }

    /// <summary>
    /// The account and password match what LoginAsRider types, and the nickname keeps the lobby
    /// from asking for one.
    /// </summary>
    static void AddRider(Server s) { s.Game.AddAccount("rider000001", "pw").Player = new GameServer.Player { Nickname = "Rider" }; }

    /// <summary>Opens a panel by its button and waits until the panel has started (its Start wires its own buttons).</summary>
    static void Open(GameRun run, string button, string panel)
    {
        run.Click(button);
        Assert.True(run.WaitFor(() => EngineHost.FindActiveByName(panel) != null), run.Report());
        // The short wait lets the panel's Start wire its buttons before the caller's next click.
        run.Do("wait 0.1");
    }

    [Fact]
    public void ANamedAccountIsCheckedRefusedWhenTakenAndRegisteredToTheLobby()
    {
        // The seeded account makes "horse000001" an existing name, so a wrong password for it must
        // be refused rather than registered.
        using (var run = new GameRun(s => s.Game.AddAccount("horse000001", "secret")))
        {
            run.WaitForLogin();
            run.Click("_accLoginBtn");
            // Both fields are empty here, which gives the empty account-or-password message.
            run.Click("_gameStartBtn");
            ShowsMessage(run, SysMsgID.AccOrPwdNull);

            run.Do("type _inputAcc horse000001");
            run.Do("type _inputPwd guess");
            run.Click("_gameStartBtn");
            ShowsMessage(run, SysMsgID.LoginGIDAccPwdError);
            // The refused log-in leaves only the seeded account on the server, so no new account
            // was made.
            Assert.Single(run.Server.Game.Accounts);

            run.Click("_accLoginBtn");
            run.Do("type _inputAcc rider000001");
            run.Do("type _inputPwd mypass");
            run.Click("_gameStartBtn");
            run.WaitForLobby();
            // An unknown name is registered with the typed password and logs straight into the
            // lobby.
            Assert.Equal("mypass", run.Server.Game.FindAccount("rider000001").Password);
            Assert.Equal("rider000001", SingletonBase<Player>.Instance.PlayerInfo.GID);
        }
    }

    [Fact]
    public void TheAccountRecordShowsTheTrialAccountGoesBackAndSavesItsPictureOnGameStart()
    {
        string gallery = Path.Combine(Application.persistentDataPath, "Gallery", "My image from Unity.png");
        // Deleting the gallery picture first means the later File.Exists check can only pass if
        // this run saved it.
        File.Delete(gallery);
        using (var run = new GameRun())
        {
            run.WaitForLogin();
            run.Click("_frontendBtn");
            Assert.True(run.WaitFor(() => !string.IsNullOrEmpty(GameRun.Label("_loginAccLabel"))), run.Report());
            Account acc = run.Server.Game.FindAccount(GameRun.Label("_loginAccLabel"));
            // The record's password label shows the server's password for the trial account named
            // in the account label.
            Assert.Equal(acc.Password, GameRun.Label("_loginPwdLabel"));

            // Back to the log-in screen: the trial account stays saved, and the quick start now logs in with it.
            run.Click("_returnMajorLoginBtn");
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_account_record") == null), run.Report());
            run.Click("_frontendBtn");
            run.WaitForLobby();
            // The quick start reused the saved trial account, so the server still holds exactly
            // one account.
            Assert.Single(run.Server.Game.Accounts);

            // A new install's trial account: game start saves the record's picture to the gallery.
            PlayerPrefs.DeleteAll();
            // With PlayerPrefs wiped the restart acts as a new install: the guest log-in makes a
            // second account (the count of 2 below) and saves the record's picture.
            run.Restart();
            run.LoginAsGuest();
            Assert.True(File.Exists(gallery), run.Report());
            Assert.Equal(2, run.Server.Game.Accounts.Count);
        }
    }

    /// <summary>A new app: the sign-in plug-in's events hold no handlers of an earlier run's log-in objects.</summary>
    static void NewFacebookSession(string user)
    {
        // These static events outlive a Restart, so handlers of log-in objects from the previous
        // app would still fire; clearing them makes the next session start empty.
        FacebookManager.sessionOpenedEvent = null;
        FacebookManager.loginFailedEvent = null;
        FacebookManager.preLoginSucceededEvent = null;
        FacebookManager.reauthorizationSucceededEvent = null;
        FacebookManager.reauthorizationFailedEvent = null;
        // The access token chooses the Facebook user; in these tests token "taken" maps to uid
        // "fb-taken" and "rider" to "fb-rider".
        FacebookCombo.TestAccessToken = user;
    }

    [Fact]
    public void AGuestBindsFacebookFromPlayerInfoAndThenLogsInWithFacebook()
    {
        NewFacebookSession("taken");
        try
        {
            // Binding "fb-taken" to another account in advance makes the first bind attempt fail
            // with the bind-used message.
            using (var run = new GameRun(s => s.Game.AddAccount("G0000000001", "x").FacebookUid = "fb-taken"))
            {
                Account guest = run.LoginAsGuest();
                run.Click("_btnPlayerInfo");
                // A Facebook user bound to another account: the bind error's message, and the button works again.
                run.Click("_btnFBBind");
                ShowsMessage(run, SysMsgID.FacebookBindUsed);
                FacebookCombo.TestAccessToken = "rider";
                run.Click("_btnFBBind");
                ShowsMessage(run, SysMsgID.FacebookBindSuccess);
                Assert.Equal("fb-rider", guest.FacebookUid);
                // After a successful bind the bind button stays disabled, and it is still disabled
                // after a restart and Facebook log-in.
                Assert.False(EngineHost.FindActiveByName("_btnFBBind").GetComponent<UIButton>().enabled);

                // Next start: the Facebook log-in reaches the same game account.
                NewFacebookSession("rider");
                run.Restart();
                run.WaitForLogin();
                run.Click("_facebookBtn");
                run.WaitForLobby();
                // accId is cast to int to compare with AccountNo: the Facebook log-in reached the
                // guest's own account, not a new one.
                Assert.Equal(guest.AccountNo, (int)SingletonBase<Player>.Instance.PlayerAcc.accId);
                Assert.Equal(0, SingletonBase<Player>.Instance.PlayerWeb.WebType);
                run.Click("_btnPlayerInfo");
                Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_player_info") != null), run.Report());
                Assert.False(EngineHost.FindActiveByName("_btnFBBind").GetComponent<UIButton>().enabled);
            }
        }
        finally
        {
            // Restores a default token and empty events even when an assertion fails, so later
            // tests do not log in as "rider".
            NewFacebookSession("local-test-user");
        }
    }

    [Fact]
    public void TheLogInScreenClearsTheGameDataAndOpensTheFansSiteAndTheGameRules()
    {
        using (var run = new GameRun())
        {
            // Sets the patch config's dev mode to Develop before the login screen waits, so the
            // screen starts under a development build.
            SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance().ApkDevMode = APK_DEV_MODE.Develop;
            run.WaitForLogin();
            run.Click("_frontendBtn");
            run.Click("_returnMajorLoginBtn");
            // The quick start saved the trial account to acc_info, so the clearing below has data
            // to remove.
            Assert.NotEmpty(PlayerPrefs.GetString("acc_info"));

            run.Click("_clearGameDataBtn");
            Assert.True(run.WaitFor(() => GameRun.Label("_labelContent") == Msg(SysMsgID.ClearGameData)), run.Report());
            // The left button confirms clearing: the account container's list and the saved
            // acc_info string must both end empty.
            run.Click("_leftBtn");
            Assert.True(run.WaitFor(() => SingletonBase<DataContainerManager>.Instance.GetDataContainer<AccContainer>().AccInfoList.Count == 0), run.Report());
            Assert.Equal(string.Empty, PlayerPrefs.GetString("acc_info"));

            run.Click("_fansWebsiteBtn");
            Assert.Contains(EngineHost.OpenedUrls, url => url.StartsWith("https://fans.example/"));
            run.Click("_gameRuleBtn");
            Assert.Equal("http://rules.example/service/OnlineGame_Agreement.aspx", UniWebView.loadedUrls.LastOrDefault());
        }
    }

    [Fact]
    public void ChoosingEnglishReloadsTheStartWithEnglishTexts()
    {
        using (var run = new GameRun())
        {
            run.WaitForLogin();
            // The wait lets the language list's button be wired before it is clicked.
            run.Do("wait 0.1");
            run.Click("_btnOpenLanguageList");
            run.Click("_btnEN");
            // Choosing a language reloads the prelogin scene, expected within 2 seconds, before
            // the login screen comes back.
            Assert.True(run.WaitFor(() => run.Scene == "prelogin", 2), run.Report());
            run.WaitForLogin();
            Assert.Equal(BuildLanguage.English, SingletonBase<Player>.Instance.PlayerSetting.Language);
            Assert.StartsWith("Version", GameRun.Label("_labelVer"));
            run.Do("wait 0.1");
            run.Click("_btnOpenLanguageList");
            run.Click("_btnTW");
            Assert.True(run.WaitFor(() => run.Scene == "prelogin", 2), run.Report());
            run.WaitForLogin();
            // The version label's prefix shows the texts switched back after choosing TW.
            Assert.StartsWith("版本", GameRun.Label("_labelVer"));
        }
    }

    [Fact]
    public void TheMaintenanceSceneShowsTheMessageAndOpensTheFansSite()
    {
        // A maintenance message on the server sends the client to the maintenance scene, whose
        // notice label shows the text within 10 seconds.
        using (var run = new GameRun(s => s.MaintenanceMessage = "Back at noon"))
        {
            Assert.True(run.WaitFor(() => GameRun.Label("_labelNotie") == "Back at noon", 10), run.Report());
            run.Click("_fansWebsiteBtn");
            Assert.Contains(EngineHost.OpenedUrls, url => url.StartsWith("https://fans.example/"));
        }
    }

    [Fact]
    public void PlayerInfoShowsTheServersPlayerAndTheChosenAvatarIsKept()
    {
        using (var run = new GameRun())
        {
            Account acc = run.LoginAsGuest();
            run.Click("_btnPlayerInfo");
            // The GID label is the text of message 261 followed by the account's gid.
            Assert.True(run.WaitFor(() => GameRun.Label("_playerGIDLable") == Msg((SysMsgID)261) + acc.Gid), run.Report());
            Assert.Equal(acc.Player.Level.ToString(), GameRun.Label("_levelLable"));
            Assert.Equal(SingletonBase<Player>.Instance.PlayerInfo.money.ToString(), GameRun.Label("_moneyLable"));
            Assert.Equal("0%", GameRun.Label("_levelProgressLabel"));

            run.Click("_btnOpenPhotoPanel");
            run.Click("Btn_Photo_4");
            run.Click("_btnDeterminePhoto");
            // The chosen photo is sent to the server; once the server stores 4, the client's own
            // PhotoNum must match.
            Assert.True(run.WaitFor(() => acc.Player.Photo == 4), run.Report());
            Assert.Equal(4, SingletonBase<Player>.Instance.PlayerInfo.PhotoNum);
        }
    }

    [Fact]
    public void TheNicknameIsCheckedHereAndByTheServerAndTakenWhenFree()
    {
        // Another account already holds the nickname "Taken", so only the server can refuse it,
        // the local checks cannot.
        using (var run = new GameRun(s => s.Game.AddAccount("G0000000001", "x").Player = new GameServer.Player { Nickname = "Taken" }))
        {
            Account acc = run.LoginAsGuest();
            // A guest's name: the lobby asks for a nickname.
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_player_nickName") != null), run.Report());
            run.Do("wait 0.1");
            run.Click("_btnRandomNickName");
            Assert.NotEmpty(EngineHost.FindActiveByName("_inputNickNameObj").GetComponent<UIInput>().value);

            string Refused(SysMsgID why) => string.Format(Msg(SysMsgID.ReNickname), Msg(why));
            // A 19-character name is refused on the client, so the label changes at once and is
            // checked without waiting.
            run.Do("type _inputNickNameObj " + new string('a', 19));
            run.Click("_btnDetermine");
            Assert.Equal(Refused(SysMsgID.Nickname2Long), GameRun.Label("_labelMsg"));
            Assert.Contains(Msg(SysMsgID.Nickname2Long), GameRun.Label("_labelMsg"));
            // "admin" is also refused locally, as an illegal nickname.
            run.Do("type _inputNickNameObj admin");
            run.Click("_btnDetermine");
            Assert.Equal(Refused(SysMsgID.IllegalNickname), GameRun.Label("_labelMsg"));
            run.Do("type _inputNickNameObj Taken");
            run.Click("_btnDetermine");
            // "Taken" passes the local checks and goes to the server, whose refusal arrives later,
            // hence the wait; the text is the same illegal-nickname message.
            Assert.True(run.WaitFor(() => GameRun.Label("_labelMsg") == Refused(SysMsgID.IllegalNickname)), run.Report());
            // Each refusal leaves the player's nickname as "Guest".
            Assert.Equal("Guest", SingletonBase<Player>.Instance.PlayerInfo.nickname);

            run.Do("type _inputNickNameObj Rider");
            run.Click("_btnDetermine");
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_player_nickName") == null), run.Report());
            Assert.Equal("Rider", acc.Player.Nickname);
            Assert.Equal("Rider", GameRun.Label("_nameLabel"));
        }
    }

    [Fact]
    public void TheVolumesAreSavedToTheServerAndComeBackAtTheNextLogIn()
    {
        using (var run = new GameRun(AddRider))
        {
            Account acc = LoginAsRider(run);
            Open(run, "_btnOptions", "panel_option_bar");
            Open(run, "_btnOption", "panel_setting");
            // Typing sets the sliders to 0.3 and 0.6; closing the setting panel sends them, and
            // the server stores percents, 30 and 60.
            run.Do("type MusicVolume 0.3");
            run.Do("type SoundEffVol 0.6");
            run.Click("BtnClose");
            Assert.True(run.WaitFor(() => acc.Player.Music == 30 && acc.Player.Sound == 60), run.Report());

            run.Restart();
            LoginAsRider(run);
            // After the restart the client turns the server's 30 and 60 back into 0.3 and 0.6,
            // compared to 3 decimal places.
            Assert.Equal(0.3f, SingletonBase<Player>.Instance.PlayerSetting.MusicVolume, 3);
            Assert.Equal(0.6f, SingletonBase<Player>.Instance.PlayerSetting.SoundEffectVolume, 3);
        }
    }

    /// <summary>From the lobby's table list into the Taiwan table (any level may play there), until the bet panel runs.</summary>
    static void EnterTable(GameRun run)
    {
        // Name shared by every cloned row of the lobby's table list.
        const string ITEM = "cloneGameObjct(Clone)";
        run.Click("_bralenoBtn");
        // The region text of table 2 in the design table, used to find the Taiwan row among the
        // clones.
        string taiwan = SingletonBase<DesignTableManager>.Instance.GetDesignTable<TableListDesignTable>().GetTableName(2);
        GameObject[] items = EngineHost.RootObjects.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).Where(g => g.name == ITEM).ToArray();
        // Rows are clicked by name and 1-based position, so FindIndex's 0-based index of the
        // Taiwan row gets 1 added.
        run.Do("click " + ITEM + " " + (System.Array.FindIndex(items, g => g.transform.FindChild("Label_Region").GetComponent<UILabel>().text == taiwan) + 1));
        // The table is ready once the gamble scene has finished loading and the server shows one
        // seat taken.
        Assert.True(run.WaitFor(() => run.Scene == "gamble" && !SingletonBase<SceneManager>.Instance.isLoading && run.Server.Game.Seats.Count == 1, 10), run.Report());
        run.Do("wait 0.2");
    }

    [Fact]
    public void LeaveTakesATableBackToTheLobbyAndElsewhereQuits()
    {
        // No limited pack on offer: Escape would first close its popup.
        using (var run = new GameRun(s => { AddRider(s); s.Game.Shop.RemoveAll(i => i.Lucky); }))
        {
            LoginAsRider(run);
            EnterTable(run);
            run.Do("key Escape");
            // At a table Escape asks the question with message id 368; yes leaves the table.
            Assert.True(run.WaitFor(() => GameRun.Label("_detailLabel") == Msg((SysMsgID)368)), run.Report());
            run.Click("_btnYes");
            run.WaitForLobby();
            // Back in the lobby the server has freed the seat.
            Assert.Empty(run.Server.Game.Seats);

            run.Do("wait 0.2");
            run.Do("key Escape");
            // In the lobby Escape asks message 337 instead, and yes asks the app to quit.
            Assert.True(run.WaitFor(() => GameRun.Label("_detailLabel") == Msg((SysMsgID)337)), run.Report());
            run.Click("_btnYes");
            Assert.True(EngineHost.QuitRequested, run.Report());
        }
    }

    [Fact]
    public void TheTimedRewardAtATableIsPaidWhenDueAndNotBefore()
    {
        // A 3-second reward interval lets the test see both the not-yet-due and the due state.
        using (var run = new GameRun(s => { AddRider(s); s.Game.TimeRewardSeconds = 3; }))
        {
            Account acc = LoginAsRider(run);
            EnterTable(run);
            Assert.True(run.WaitFor(() => !string.IsNullOrEmpty(GameRun.Label("_rewardTime"))), run.Report());
            long money = acc.Player.Money;
            run.Click("TimeReward");
            run.Do("wait 0.5");
            // A click while the countdown still runs pays nothing; the half-second wait gives any
            // payment time to arrive.
            Assert.Equal(money, acc.Player.Money);

            // An empty countdown label means the reward is due; with 3 seconds to count, 6 seconds
            // of waiting is enough.
            Assert.True(run.WaitFor(() => GameRun.Label("_rewardTime") == string.Empty, 6), run.Report());
            run.Click("TimeReward");
            Assert.True(run.WaitFor(() => GameRun.Label("Label_Money") == "得到 500 元!!"), run.Report());
            // The message label and the server agree on a 500 payment.
            Assert.Equal(money + 500, acc.Player.Money);
        }
    }

    [Fact]
    public void AskedToRateTheGameAtATableThePlayerGoesToTheStoreAndGetsMail()
    {
        // No limited pack on offer: its popup would take the table's first popup place.
        using (var run = new GameRun(s => { AddRider(s); s.Game.FindAccount("rider000001").Player.Level = 2; s.Game.Shop.RemoveAll(i => i.Lucky); }))
        {
            // The seeded account is at level 2, and at that level the table opens the rating
            // panel.
            Account acc = LoginAsRider(run);
            EnterTable(run);
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_appraise") != null), run.Report());
            run.Do("wait 0.1");
            run.Click("_btnDetermine");
            // Confirming opens the Google Play page and the server mails a 3000 reward.
            Assert.Contains(EngineHost.OpenedUrls, url => url.StartsWith("https://play.google.com/"));
            Assert.True(run.WaitFor(() => acc.Player.Mails.Any(m => m.Money == 3000)), run.Report());
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_appraise") == null), run.Report());
        }
    }

    [Fact]
    public void LevelUpShowsWhatTheNewLevelOpens()
    {
        using (var run = new GameRun(AddRider))
        {
            Account acc = LoginAsRider(run);
            long money = acc.Player.Money;
            // 100 experience takes the player from level 1 to 2; the level-up panel's messages are
            // msgBase(Clone) labels.
            run.Server.Game.AddExp(acc, 100);
            Assert.True(run.WaitFor(() => GameRun.Label("_lvLabel") == "2"), run.Report());
            string[] lines = EngineHost.RootObjects.SelectMany(r => r.GetComponentsInChildren<UILabel>()).Where(l => l.name == "msgBase(Clone)").Select(l => l.text).ToArray();
            Assert.Contains(lines, l => l.EndsWith(string.Format(Msg(SysMsgID.UpdateBet), "1萬", "2萬")));
            Assert.Contains(lines, l => l.EndsWith(string.Format(Msg(SysMsgID.OpenTable), "韓國")));
            // The level-up reward text and the server both show 1000 coins.
            Assert.Contains(lines, l => l.EndsWith(string.Format(Msg(SysMsgID.LvUpReward), 1000)));
            Assert.Equal(money + 1000, acc.Player.Money);
            run.Click("btnExitLevelUp");
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_level_up") == null), run.Report());

            // The next level up shows its own messages alone.
            run.Server.Game.AddExp(acc, 300);
            // 300 more experience gives level 3.
            Assert.True(run.WaitFor(() => GameRun.Label("_lvLabel") == "3"), run.Report());
            lines = EngineHost.RootObjects.SelectMany(r => r.GetComponentsInChildren<UILabel>()).Where(l => l.name == "msgBase(Clone)").Select(l => l.text).ToArray();
            // The level-2 table message is gone and no message repeats, so the panel shows only
            // this level's lines.
            Assert.DoesNotContain(lines, l => l.EndsWith(string.Format(Msg(SysMsgID.OpenTable), "韓國")));
            Assert.Equal(lines.Length, lines.Distinct().Count());
        }
    }

    [Fact]
    public void ContactUsOpensThePlatformPageAndTheGameExplanationOpensAndCloses()
    {
        using (var run = new GameRun(AddRider))
        {
            LoginAsRider(run);
            // Counting the pages already loaded lets the check below look only at pages opened by
            // this click.
            int pages = UniWebView.loadedUrls.Count;
            Open(run, "_btnOptions", "panel_option_bar");
            run.Click("_btnCallUs");
            string login = SingletonBase<ConfigManager>.Instance.GetConfig<ConfigPlatform>().PlatformLoginUrl;
            Assert.True(run.WaitFor(() => UniWebView.loadedUrls.Skip(pages).Any(u => u.StartsWith(login))), run.Report());

            Open(run, "_btnOptions", "panel_option_bar");
            run.Click("_btnGameExplain");
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_game_explain") != null), run.Report());
            run.Click("_btnClosePanel");
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_game_explain") == null), run.Report());
        }
    }

    [Fact]
    public void AFreeCoinLinkPaysItsGiftOnce()
    {
        // The launch link carries p1=7, the id of the free coin gift that the server is seeded to
        // pay as 5000.
        FacebookCombo.AppLaunchUrl = "ujrealderby://?p1=7";
        try
        {
            using (var run = new GameRun(s => s.Game.FreeCoins[7] = 5000))
            {
                Account acc = run.LoginAsGuest();
                // Paid once: the server records gift 7 and the money label matches the server's
                // balance.
                Assert.True(run.WaitFor(() => acc.Gifts.Contains(7) && GameRun.Label("_moneyLabel") == acc.Player.Money.ToString()), run.Report());
                Assert.Contains("free coin 7 paid 5000", run.ServerLog.ToString());
                run.Restart();
                run.WaitForLogin();
                run.Click("_frontendBtn");
                run.WaitForLobby();
                // The same link on the next log-in is refused, so the gift is paid only once.
                Assert.True(run.WaitFor(() => run.ServerLog.ToString().Contains("free coin 7 refused")), run.Report());
            }
        }
        finally
        {
            // Clears the launch URL so later tests do not start with the gift link.
            FacebookCombo.AppLaunchUrl = string.Empty;
        }
    }
}
