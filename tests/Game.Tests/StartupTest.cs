/*
 * Drives a full client startup against a test server through GameRun and checks how the client
 * handles three server answers: a normal one that reaches the log-in screen with tables and
 * configs loaded, a maintenance answer, and a minimum version above the app's. Each run sits in a
 * using block, so it is disposed when its test ends.
 */
using Game.Conf;
using Game.Core.Common;
using Game.Core.Conf;
using Game.Core.Design;
using Game.Design;
using Game.Design.Table;
using Game.Scene;
using Game.Table.Define;
using UnityEngine;
using Xunit;

public class StartupTest
{
    [Fact]
    public void StartUpChecksLoadTheDataAndOpenTheLogInScreen()
    {
        using (var run = new GameRun())
        {
            // Blocks until the log-in screen is open, so every check after it sees the finished
            // startup.
            run.WaitForLogin();
            Assert.Null(EngineHost.FindActiveByName("_interanlAccBtn")); // a release build's patch_config
            // The patch info answer named the frontend host; the tables and configs are loaded.
            ConfigPatch patch = SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance();
            Assert.Equal("127.0.0.1", patch.FrontendIP);
            // The frontend port must equal GameRun.WebPort, the port the run's own server was
            // given.
            Assert.Equal(GameRun.WebPort, patch.FrontendPort);
            Assert.True(SingletonBase<DesignTableManager>.Instance.Ready);
            // Every name in DESIGN_FILES must resolve to a loaded table, not only the one checked
            // by value below.
            foreach (string table in DesignFileName.DESIGN_FILES)
                Assert.NotNull(SingletonBase<DesignTableManager>.Instance.GetDesignTable(table));
            Assert.Equal("台灣", SingletonBase<DesignTableManager>.Instance.GetDesignTable<TableListDesignTable>().GetTableName(TableTypeDefine.TW));
            Assert.Equal(30, SingletonBase<ConfigManager>.Instance.GetConfig<ConfigGeneral>().TargetFrameRate);
            // Both markers must appear somewhere in the text of the server log captured by the
            // run.
            Assert.Contains("k=12", run.ServerLog.ToString());
            Assert.Contains("k=14", run.ServerLog.ToString());
        }
    }

    [Fact]
    public void AMaintenanceAnswerOpensTheMaintenanceSceneWithTheServersMessage()
    {
        using (var run = new GameRun(s => s.MaintenanceMessage = "Back at noon"))
        {
            // WaitFor polls the condition with a limit of 10, and run.Report() supplies the
            // failure message if the label never matches.
            Assert.True(run.WaitFor(() => GameRun.Label("_labelNotie") == "Back at noon", 10), run.Report());
            Assert.Equal("maintenance", run.Scene);
        }
    }

    [Fact]
    public void AnOldAppVersionIsSentToTheStore()
    {
        using (var run = new GameRun(s => s.MinVersion = "9.0"))
        {
            // The expected text is read from InternalMsgDefine, so the test follows the message
            // table instead of a copied string.
            string versionFail = InternalMsgDefine.Msg[(int)Loc.Loc_Prelogin][(int)PreloginMsg.AppVersionFail];
            Assert.True(run.WaitFor(() => GameRun.Label("_labelMsg") == versionFail, 10), run.Report());
            run.Do("click _middleBtn");
            // The middle button must request a quit and open a Play Store URL, while the scene
            // stays prelogin.
            Assert.True(run.WaitFor(() => EngineHost.QuitRequested, 2));
            Assert.Contains(EngineHost.OpenedUrls, url => url.StartsWith("https://play.google.com/"));
            Assert.Equal("prelogin", run.Scene);
        }
    }
}
