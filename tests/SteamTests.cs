/*
 * Checks that Steam achievements and stats only take effect once the game has booted and run
 * frames, using the CrossCuttingScene helpers: Boot starts the game, Frames advances the engine
 * loop, and Achieved reads an achievement's state. Each test calls Boot, then Frames, before it
 * makes progress. The scene-load test swaps the scene builder so a load produces a bare starting
 * screen. The stats test then checks that the Steam state has lasted across that load.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;
using static CrossCuttingScene;

public class SteamTests : GameTest
{
    [Fact]
    public void AchievementsWaitForTheStatsThenGoldEarnsOne()
    {
        Boot();
        // Before Steam has answered the stats request, progress earns nothing.
        GameplayManager.instance.IncreaseGoldAmount(20000);
        // Gold gained before any frame has run leaves the 20000 achievement unearned.
        Assert.False(Achieved("Gold_Counting_20000"));

        Frames(2); // GameplayManager.Start reloads the saved gold (0)
        GameplayManager.instance.IncreaseGoldAmount(20000);
        // The same 20000 gold now earns the 20000 achievement but not the 100000 one.
        Assert.True(Achieved("Gold_Counting_20000"));
        Assert.False(Achieved("Gold_Counting_100000"));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void SteamAndItsAchievementsLastAcrossSceneLoads()
    {
        Boot();
        Frames(2);
        GameplayManager.instance.IncreaseGoldAmount(20000);

        // The replacement builder ignores the scene name and always builds the starting screen's
        // camera and canvas, so "AreaSelection" only triggers the load.
        UnityEngine.SceneManagement.SceneManager.BuildScene = name => { StartingScreenScene.BuildCameraAndCanvas(); StartingScreenScene.Activate(); };
        UnityEngine.SceneManagement.SceneManager.LoadScene("AreaSelection");
        Frames(2);

        Assert.True(SteamManager.Initialized);
        Assert.True(Achieved("Gold_Counting_20000"));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void StatsScreenShowsTheWinsSteamCounted()
    {
        Boot();
        Frames(2);
        // Three wins in total: two on Grasslands_1 and one on Grasslands_2.
        SteamStatsManager.instance.SetStageWinStat("Grasslands_1");
        SteamStatsManager.instance.SetStageWinStat("Grasslands_1");
        SteamStatsManager.instance.SetStageWinStat("Grasslands_2");

        GameObject canvas = StartingScreenScene.Make("StatsCanvas");
        StatsScreenManager screen = StartingScreenScene.Child(canvas, "StatsScreenManager", typeof(StatsScreenManager)).GetComponent<StatsScreenManager>();
        screen.totalWinsText = StartingScreenScene.Child(canvas, "TotalWins", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        screen.stageStatInfos = new List<StageStatInfo>();
        // Only Grasslands_1 and Grasslands_3 get rows; Grasslands_2 has none but still counts
        // toward the screen's total.
        foreach (string stage in new[] { "Grasslands_1", "Grasslands_3" })
        {
            GameObject row = StartingScreenScene.Child(canvas, stage, typeof(StageStatInfo));
            StageStatInfo info = row.GetComponent<StageStatInfo>();
            info.stageName = stage;
            info.uniqueWinsText = StartingScreenScene.Child(row, "Unique", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            info.totalWinsText = StartingScreenScene.Child(row, "Total", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            screen.stageStatInfos.Add(info);
        }
        StartingScreenScene.Activate();
        Frames(2); // Start requests the stats; the reply fills the texts

        Assert.Equal("Unique Wins: 1", screen.stageStatInfos[0].uniqueWinsText.text);
        Assert.Equal("Total Wins: 2", screen.stageStatInfos[0].totalWinsText.text);
        Assert.Equal("Unique Wins: 0", screen.stageStatInfos[1].uniqueWinsText.text);
        // 2 wins on Grasslands_1 plus 1 on Grasslands_2 gives 3, even though Grasslands_2 has no
        // row.
        Assert.Equal("Total Wins: 3", screen.totalWinsText.text);
        AssertNoScriptExceptions();
    }
}
