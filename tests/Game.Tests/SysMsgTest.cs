/*
 * Loads only the sys_msg design table, without a full game run, and checks SysMsg lookups by ID
 * and by index, switching the language between the two checks. Resources come from the project's
 * Assets folder, found by walking up from this source file.
 */
using System.IO;
using System.Runtime.CompilerServices;
using Game.Common;
using Game.Core.Common;
using Game.Core.Design;
using Game.Play;
using UnityEngine;
using Xunit;

public class SysMsgTest
{
    [Fact]
    public void SysMsgReadsTheSysMsgTableLoadedByDesignTableManager()
    {
        string root = SourceDirectory();
        // Moves up one parent folder at a time until it reaches the folder that holds Game.csproj.
        while (!File.Exists(Path.Combine(root, "Game.csproj")))
            root = Path.GetDirectoryName(root);
        EngineHost.ResourcesRoot = Path.Combine(root, "Assets", "Resources");
        // Points player prefs at a new random file name in the temp folder.
        EngineHost.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        DesignTableManager tables = SingletonBase<DesignTableManager>.Instance;
        tables.AddPreloadDesignTable("sys_msg");
        // Steps the engine 0.1 at a time for at most 100 steps, which is 10 in total, and stops as
        // soon as the table is ready.
        for (int i = 0; i < 100 && !tables.Ready; i++)
            EngineHost.Step(0.1f);

        Assert.True(tables.Ready);
        Assert.Equal("確定", SysMsg.GetMsgText(SysMsgID.PanelSysBtnConfirm));
        SingletonBase<Player>.Instance.PlayerSetting.Language = BuildLanguage.English;
        // Index 152 is formatted with 3 after the switch to English, so the attempt number fills
        // the placeholder.
        Assert.Equal("Connection failed. Reconnecting, attempt 3...", string.Format(SysMsg.GetMsgTextByIndex(152), 3));
    }

    /// <summary>
    /// CallerFilePath makes the compiler pass this source file's path, so the search starts next to
    /// the test source.
    /// </summary>
    static string SourceDirectory([CallerFilePath] string file = "") => Path.GetDirectoryName(file);
}
