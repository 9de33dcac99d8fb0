using UnityEngine;
using Xunit;

public class StageSetupTests : GameTest
{
    [Fact]
    public void StartSpawnsTheChosenHeroAndAppliesBuffAndDifficulty()
    {
        StartingScreenScene.BuildPersistentManagers();
        StageScene.Choose(CharacterClass.Sculptor, StageBuff.Gold, DifficultySetting.Easy);
        StageScene stage = StageScene.Enter(waveEnemies: 2, goldForWinning: 100);

        AssertNoScriptExceptions();
        Assert.IsType<Sculptor>(stage.Player);
        Assert.Equal(CharacterClass.Sculptor, stage.Player.characterClass);
        Assert.Same(stage.Player.transform, stage.manager.playerCamera.m_Follow);
        // Gold buff doubles the win gold, then Easy keeps 30% of it: 100 -> 200 -> 60.
        Assert.Equal(60, stage.manager.amountOfGoldForWinning);
        Assert.Equal(2f, stage.manager.GetStageGoldModifier());
        Assert.IsType<SculptorStageStatsManager>(StageStatsManager.instance);
        // The waves started, with Easy halving the wave's 2 enemies.
        Assert.Equal("Spawned: 0/1", stage.ui.stageProgressText.text);
    }
}
