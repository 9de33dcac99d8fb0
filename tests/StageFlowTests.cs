/*
 * Drives whole stage runs through the stage scene fixture: entering with a chosen hero, buff and
 * difficulty, waves spawning on their timer, the boss dropping the end chest, the exit opening,
 * and clearing or failing the stage. Each test advances simulated frames and calls input handlers
 * and animation-event methods directly, then reads UI objects, managers and the save. Scene
 * changes only finish after the test calls FinishedTransition, and SceneManager.BuildScene is set
 * first so that the loaded scene gets built.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

public class StageFlowTests : GameTest
{
    /// <summary>
    /// Input handlers under test take a context in the Performed phase, with no action attached.
    /// </summary>
    static InputAction.CallbackContext Performed() => new InputAction.CallbackContext(InputActionPhase.Performed, null);

    /// <summary>
    /// Builds the persistent managers before recording the choice, so the choice has somewhere to
    /// be stored. The stage then starts with a 1 s spawn interval and 100 win gold, which the
    /// timing and gold checks below depend on.
    /// </summary>
    static StageScene EnterStage(StageBuff buff = StageBuff.None, DifficultySetting difficulty = DifficultySetting.Normal, int waveEnemies = 2)
    {
        StartingScreenScene.BuildPersistentManagers();
        StageScene.Choose(CharacterClass.Sculptor, buff, difficulty);
        return StageScene.Enter(waveEnemies: waveEnemies, spawnInterval: 1f, goldForWinning: 100);
    }

    /// <summary>
    /// Filters on the boss flag so that normal enemies and bosses are counted apart, and leaves out
    /// enemies that are already dead but still in the scene.
    /// </summary>
    static Maligoo[] LiveEnemies(bool bosses) =>
        Object.FindObjectsOfType<Maligoo>().Where(e => e.isBoss == bosses && !e.IsEnemyDead()).ToArray();

    static void Kill(Enemy enemy)
    {
        // 1000 damage is far above the health of any enemy these tests spawn.
        enemy.DoDamageToEnemy(1000, 0f, enemy.transform.position, false, null, false);
        // The frame lets the kill's effects run before the caller checks kill counts or the chest.
        Frames(1);
    }

    [Fact]
    public void WavesSpawnOnTheirTimerAndTheLastBossDropsTheEndChest()
    {
        StageScene stage = EnterStage(waveEnemies: 2);

        // With a 1 s interval, 65 frames is enough for the first spawn but not the second.
        Frames(65);
        Assert.Single(LiveEnemies(false));
        Assert.Equal("Spawned: 1/2", stage.ui.stageProgressText.text);

        // The second spawn ends the last wave, and the stage boss comes at once.
        Frames(60);
        Assert.Equal("Spawned: 2/2", stage.ui.stageProgressText.text);
        Maligoo boss = Assert.Single(LiveEnemies(true));
        foreach (Maligoo enemy in LiveEnemies(false)) Kill(enemy);
        // Only the two wave enemies count here; the boss is still alive.
        Assert.Equal(2, stage.waves.amountOfEnemiesKilled);
        Assert.False(stage.endChest.gameObject.activeSelf);

        Kill(boss);
        Assert.True(stage.endChest.gameObject.activeSelf);
        // The chest is placed where the boss died.
        Assert.Equal(boss.transform.position, stage.endChest.transform.position);
        Assert.True(stage.manager.IsLastBossDead());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TheEndChestGivesTheWinGoldAndClosingItOpensTheExits()
    {
        StageScene stage = EnterStage(StageBuff.Gold);
        Transform bossSpot = new GameObject("BossSpot").transform;
        bossSpot.position = new Vector3(3f, 0f, 0f);
        // The chest is placed at a known spot, without fighting a boss.
        stage.manager.SpawnEndOfStageChest(bossSpot);

        StageScene.WalkTo(stage.Player, bossSpot.position);
        Assert.True(stage.ui.chestUIManager.gameObject.activeSelf);
        // While the chest UI is open, time is paused.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(200, stage.Player.GetCollectedGold()); // 100 win gold, doubled by the stage's Gold buff

        stage.Player.OnSelectUI(Performed());     // close: the chest plays "Hide"...
        stage.ui.chestUIManager.FinishHiding();  // ...whose animation event ends the collection
        // Time runs again once the hide animation ends.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(stage.manager.IsStageEnding());
        Assert.True(stage.exit.exitCollider.enabled);
        Assert.True(stage.ui.gotoTheExitUI.activeSelf);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void ReachingTheOpenExitClearsTheStageSavesTheRunAndContinueGoesToTheAreaMap()
    {
        StageScene stage = EnterStage();
        stage.Player.IncreaseGoldAmount(25, true);
        StageScene.WalkTo(stage.Player, stage.exit.transform.position);
        // Nothing happens at the exit before StartStageEnd has opened it.
        Assert.False(stage.ui.stageClearUIManager.gameObject.activeSelf); // a closed exit does nothing

        // The hero walks away first, so the next walk arrives at the exit again after it has
        // opened.
        StageScene.WalkTo(stage.Player, Vector3.zero);
        stage.manager.StartStageEnd();
        StageScene.WalkTo(stage.Player, stage.exit.transform.position);
        Assert.True(stage.ui.stageClearUIManager.gameObject.activeSelf);
        Assert.True(GameplayManager.instance.hasCompletedStage);
        Assert.Equal(25, GameplayManager.instance.GetGoldAmount());
        Assert.Equal(25, SaveStateManager.instance.LoadGoldAmount());
        // The completion is saved per area and stage as the difficulty value, indexed by hero
        // class.
        Assert.Equal((int)DifficultySetting.Normal,
            SaveStateManager.instance.LoadStageCompleteCharacterState(StageScene.AreaIndex, StageScene.StageIndex)[(int)CharacterClass.Sculptor]);
        // The Steam stat key is the chosen stage's name followed by "_TotalWins".
        Steamworks.SteamUserStats.GetStat(GameplayManager.instance.GetChosenStage() + "_TotalWins", out int stageWins);
        Assert.Equal(1, stageWins); // the stats screen's win count

        // Loading the area map only builds a camera and a canvas here, which is enough to check
        // which scene becomes active.
        SceneManager.BuildScene = name => { StartingScreenScene.BuildCameraAndCanvas(); StartingScreenScene.Activate(); };
        stage.Player.OnSelectUI(Performed());
        stage.manager.sceneTransitionManager.FinishedTransition();
        Frames(2);
        Assert.Equal(StageScene.AreaName, SceneManager.GetActiveScene().name);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void DeathFailsTheStageAndRetryReloadsIt()
    {
        StageScene stage = EnterStage();
        stage.Player.IncreaseGoldAmount(30, true);
        // 99 damage is enough to kill the hero; the fail screen waits for the death animation to
        // finish.
        stage.Player.DoDamageToCharacter(99, stage.Player.transform.position + Vector3.left);
        Assert.False(stage.ui.stageFailUIManager.gameObject.activeSelf);

        Frames(80); // the death animation's 1.2 s
        Assert.True(stage.ui.stageFailUIManager.gameObject.activeSelf);
        Assert.True(stage.manager.IsCharacterDead());
        // Gold picked up in a failed run is still saved.
        Assert.Equal(30, SaveStateManager.instance.LoadGoldAmount());

        // A reference is kept because the retry replaces StageManager.instance.
        StageManager failed = stage.manager;
        StageScene again = null;
        // Retry rebuilds the stage, and the rebuilt manager must become the new instance.
        SceneManager.BuildScene = name => { again = StageScene.Build(); StartingScreenScene.Activate(); };
        stage.Player.OnSelectUI(Performed());
        failed.sceneTransitionManager.FinishedTransition();
        Frames(2);
        Assert.Equal(StageScene.StageName, SceneManager.GetActiveScene().name);
        Assert.NotNull(again);
        Assert.Same(again.manager, StageManager.instance);
        Assert.NotNull(again.Player);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void BackOnTheFailScreenExitsToTheAreaMap()
    {
        StageScene stage = EnterStage();
        // Fails the stage directly, with no death animation to wait for.
        stage.manager.FailStage();
        SceneManager.BuildScene = name => { StartingScreenScene.BuildCameraAndCanvas(); StartingScreenScene.Activate(); };

        stage.Player.OnGoBackUI(Performed());
        stage.manager.sceneTransitionManager.FinishedTransition();
        Frames(2);
        Assert.Equal(StageScene.AreaName, SceneManager.GetActiveScene().name);
        AssertNoScriptExceptions();
    }
}
