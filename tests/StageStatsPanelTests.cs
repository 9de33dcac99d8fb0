/*
 * The stats counters are raised directly on a bare manager component. The tests then build its
 * panel and read each value from a child text object found by name, checking which counters go
 * into totals and how the flags split the counts.
 */
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The stats panels that the hero's stage-stats manager fills on the clear and fail screens.</summary>
public class StageStatsPanelTests : GameTest
{
    /// <summary>
    /// If no child has that name, Find returns null and the test fails with an exception.
    /// </summary>
    static string Text(GameObject panel, string name) => panel.transform.Find(name).GetComponent<TextMeshProUGUI>().text;

    [Fact]
    public void FishermanPanelTotalsTheFourCatchesButNotTheTreasure()
    {
        var stats = new GameObject("Stats").AddComponent<FishermanStageStatsManager>();
        stats.IncreaseTrashAmount(1);
        stats.IncreaseRegularFishAmount(2);
        stats.IncreaseBigFishAmount(3);
        stats.IncreaseGiantFishAmount(4);
        stats.IncreaseTreasureFoundAmount(5);

        GameObject panel = stats.GetStageStatsUI();
        // The total is 1 + 2 + 3 + 4 = 10; the 5 treasures are shown on their own line.
        Assert.Equal("10", Text(panel, "totalFishAmountText"));
        Assert.Equal("4", Text(panel, "giantFishAmountText"));
        Assert.Equal("5", Text(panel, "treasureChestAmountText"));
    }

    [Fact]
    public void SculptorPanelSplitsWoodAndMarbleAndCountsIdols()
    {
        var stats = new GameObject("Stats").AddComponent<SculptorStageStatsManager>();
        stats.IncreaseAmountOfStatuesPlaced(1);
        // Passing false counts the statue as marble; with no flag it counts as wood.
        stats.IncreaseAmountOfStatuesPlaced(1, false);
        stats.IncreaseAmountOfStatuesCarved(2, false);
        stats.IncreaseAmountOfIconsPlaced(3);

        GameObject panel = stats.GetStageStatsUI();
        // Placed statues are totalled across both materials: 1 wood + 1 marble = 2.
        Assert.Equal("2", Text(panel, "statuesPlaced"));
        Assert.Equal("1", Text(panel, "woodStatuesPlaced"));
        Assert.Equal("1", Text(panel, "marbleStatuesPlaced"));
        Assert.Equal("2", Text(panel, "marbleStatuesCarved"));
        // The two carvings above were marble, so the wood count stays 0.
        Assert.Equal("0", Text(panel, "woodStatuesCarved"));
        Assert.Equal("3", Text(panel, "idolsPlaced"));
    }
}
