/*
 * Each test builds a stage through BossScene, sets up bosses, waves or chests before
 * BossScene.Enter, then advances the game with Frames and asserts on the scene and the shared
 * singletons (SaveStateManager, GameplayManager, StageStatsManager). Damage is dealt directly with
 * Hit rather than through the hero's attacks, and animation events are fired by name through
 * BossScene.AnimationEvent, because the built animators have no clips to raise them. Every test
 * ends with AssertNoScriptExceptions, so an exception thrown by game code during the run fails it
 * even when the other asserts pass.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
    /// <summary>
    /// Deals the damage from one unit to the enemy's left, then steps one frame so the updates that
    /// follow the hit have run before the caller asserts.
    /// </summary>
    static void Hit(Enemy enemy, int damage)
    {
        enemy.DoDamageToEnemy(damage, 0f, enemy.transform.position + Vector3.left, false, null, false);
        Frames(1);
    }

    [Fact]
    public void TheAreaBossComesAfterTheWavesAndItsDefeatIsSavedWithTheTraderUnlock()
    {
        StageScene stage = BossScene.BuildStage(waveEnemies: 1, spawnInterval: 0.5f);
        BossScene.MakeAreaBossStage(stage, BossScene.MaleaglePrefab(health: 50));
        BossScene.Enter();

        Frames(40);
        // With waveEnemies 1 there should be exactly one living Maligoo; Single throws if there
        // are none or more than one.
        Maligoo waveEnemy = Object.FindObjectsOfType<Maligoo>().Single(e => !e.IsEnemyDead());
        // The test expects 100 damage to down the wave enemy in one hit, because the boss warning
        // below depends on every wave enemy being down.
        Hit(waveEnemy, 100);
        Frames(70); // a second, then the warning
        Assert.True(stage.ui.areaBossWarningUI.activeSelf);
        Assert.True(stage.waves.areaBossSpawnCamera.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<Maleagle>());

        // That makes 330 frames after the kill: 70 plus 260.
        Frames(260); // warning (3.2 s) and a second: the boss spawns at its point
        Maleagle boss = Assert.Single(Object.FindObjectsOfType<Maleagle>());
        Assert.Equal(stage.waves.areaBossSpawnPoint.position, boss.transform.position);
        Assert.True(boss.IsStageLassBoss());
        Assert.Equal(1, stage.ui.areabossHealthBarHolder.transform.childCount);
        Frames(130); // its spawn animation (1 s), then a second: the camera returns
        Assert.False(stage.waves.areaBossSpawnCamera.activeSelf);

        // The boss was built with 50 health, so 100 damage kills it in one hit.
        Hit(boss, 100);
        Assert.True(stage.waves.areaBossSpawnCamera.activeSelf); // the camera turns to the dying boss
        Assert.False(stage.endChest.gameObject.activeSelf);
        Vector3 bossPosition = boss.transform.position;
        // The boss's death animation never finishes on its own here, so its end event is sent by
        // name; that removes the boss and opens the end chest where it stood.
        BossScene.AnimationEvent(boss, "DeathAnimationFinished");
        Frames(1);

        Assert.Empty(Object.FindObjectsOfType<Maleagle>());
        Assert.True(stage.endChest.gameObject.activeSelf);
        Assert.Equal(bossPosition, stage.endChest.transform.position);
        Assert.True(stage.manager.IsLastBossDead());
        Assert.True(SaveStateManager.instance.CheckIfBossIsDefeated(BossNames.Maleagle));
        // The test expects a trader level of 2 after the Maleagle's defeat.
        Assert.Equal(2, SaveStateManager.instance.LoadCurrentTraderLevel());
        Frames(125); // the boss's death scene ends: the camera returns
        Assert.False(stage.waves.areaBossSpawnCamera.activeSelf);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TheFirstGreatMaligmicDefeatFreesTheFarmerAndDropsTheGoldItSwallowed()
    {
        StageScene stage = BossScene.BuildStage(waveEnemies: 1, spawnInterval: 0.5f);
        BossScene.MakeAreaBossStage(stage, BossScene.GreatMaligmicPrefab(health: 50));
        BossScene.Enter();
        // SummonAreaBoss steps up to 1090 frames: 600 at most waiting for the last wave, then 30,
        // then 460 after the wave enemies are downed.
        GreatMaligmic boss = BossScene.SummonAreaBoss<GreatMaligmic>(stage);
        // A level of -1 before the fight and 0 after it shows the farm goes from locked to open.
        Assert.Equal(-1, SaveStateManager.instance.LoadBuildingLevel(BuildingNames.Farm));
        boss.IncreaseGoldCollected(150); // its suction swallowed gold pickups

        Hit(boss, 100);
        // The event that frees the farmer comes from an animation event, so it is sent by name
        // after the killing hit.
        BossScene.AnimationEvent(boss, "SpawnAgrianaEvent");
        Frames(1);
        Assert.Equal(0, SaveStateManager.instance.LoadBuildingLevel(BuildingNames.Farm));
        Assert.True(GameplayManager.instance.hasUnlockedExtraContent);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "AgrianaUnlockEvent(Clone)");
        GoldCollectable coin = Assert.Single(Object.FindObjectsOfType<GoldCollectable>());
        // The single coin dropped carries the full 150 given to IncreaseGoldCollected above.
        Assert.Equal(150, coin.goldAmount);
        Assert.True(stage.endChest.gameObject.activeSelf);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TheFirstCroakingPeakDefeatOpensTheLaboratory()
    {
        StageScene stage = BossScene.BuildStage(waveEnemies: 1, spawnInterval: 0.5f);
        // The boss prefab is null because the CroakingPeak already stands on the stage, and the
        // wave manager wakes it rather than spawning it.
        BossScene.MakeAreaBossStage(stage, null);
        CroakingPeak boss = BossScene.CroakingPeakOnStage(stage, health: 50);
        BossScene.Enter();
        // Assert.Same shows that the boss woken is the object built before Enter, not a clone of
        // it.
        Assert.Same(boss, BossScene.SummonAreaBoss<CroakingPeak>(stage));

        Hit(boss, 100);
        BossScene.AnimationEvent(boss, "DeathAnimationFinished");
        Frames(1);
        Assert.Equal(0, SaveStateManager.instance.LoadBuildingLevel(BuildingNames.Laboratory));
        Assert.True(GameplayManager.instance.hasUnlockedExtraContent);
        Assert.True(SaveStateManager.instance.CheckIfBossIsDefeated(BossNames.CroakingPeak));
        Assert.True(stage.endChest.gameObject.activeSelf);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void HitsOnAPedestalAfterTheCroakingPeakFellAreIgnored()
    {
        StageScene stage = BossScene.BuildStage(waveEnemies: 1, spawnInterval: 0.5f);
        BossScene.MakeAreaBossStage(stage, null);
        CroakingPeak boss = BossScene.CroakingPeakOnStage(stage, health: 50);
        CroakingPeakPedestal pedestal = BossScene.CroakingPeakPedestal(boss, new Vector3(-3f, 2f, 0f));
        BossScene.Enter();
        BossScene.SummonAreaBoss<CroakingPeak>(stage);

        // The pedestal has 1 health and the boss has 50, so 100 damage passed on from the pedestal
        // is enough to kill the boss.
        Hit(pedestal, 100); // the pedestal passes the killing hit on to the boss
        // This hit lands after the boss is dead; the test passes only if no exception is thrown
        // and the defeat is still saved.
        Hit(pedestal, 10);  // the pedestal stands on: the hero hits it again
        BossScene.AnimationEvent(boss, "DeathAnimationFinished");
        Frames(1);
        Assert.True(SaveStateManager.instance.CheckIfBossIsDefeated(BossNames.CroakingPeak));
        Assert.True(stage.endChest.gameObject.activeSelf);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void NoMoreBigArrowsFallOnceTheCorruptedArcherDiesMidAimedShot()
    {
        StageScene stage = BossScene.BuildStage(waveEnemies: 1, spawnInterval: 0.5f);
        BossScene.MakeAreaBossStage(stage, BossScene.CorruptedArcherPrefab(health: 50, timeBetweenAttacks: 2f));
        BossScene.Enter();
        CorruptedArcher archer = BossScene.SummonAreaBoss<CorruptedArcher>(stage);
        // 8 × 100000 exp is given so that the attack weights (only the aimed shot) apply with the
        // skills at their top level.
        for (int i = 0; i < 8; i++) archer.IncreaseExpCollected(100000); // it takes in exp until every skill is at level 3

        // Clones made with Instantiate get "(Clone)" added to the template's name "BigArrow", so
        // counting that name counts only the arrows that were fired.
        int BigArrows() => Object.FindObjectsOfType<Transform>().Count(t => t.name == "BigArrow(Clone)");

        Frames(90); // the aimed shot, with big arrows falling on the hero
        Assert.True(BigArrows() > 0);
        Hit(archer, 100);
        int arrows = BigArrows();
        Frames(60); // its death animation plays
        // The count 60 frames after the death must equal the count at the death, so no arrow was
        // fired after it.
        Assert.Equal(arrows, BigArrows());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void ACorruptedArcherInAWaveIsANormalEnemyGoneAfterItsDeathAnimation()
    {
        StageScene stage = BossScene.BuildStage();
        GameObject prefab = BossScene.CorruptedArcherPrefab(health: 50, timeBetweenAttacks: 2f);
        // The flag is set on the prefab before any clone is made, so the spawned archer inherits
        // it.
        prefab.GetComponent<CorruptedArcher>().isNormalEnemy = true;
        stage.waves.waves[0] = new WaveInfo { spawnInfo = new SpawnInfo { enemyPrefab = prefab, amount = 1 }, timeBetweenSpawns = 0.5f };
        BossScene.Enter();
        Frames(70);
        CorruptedArcher archer = Assert.Single(Object.FindObjectsOfType<CorruptedArcher>());
        // No child in the health bar holder means no boss health bar was made for the wave archer.
        Assert.Equal(0, stage.ui.areabossHealthBarHolder.transform.childCount); // no boss health bar

        Hit(archer, 100);
        Assert.True(archer.IsEnemyDead());
        BossScene.AnimationEvent(archer, "DeathAnimationFinished");
        Frames(1);
        Assert.Empty(Object.FindObjectsOfType<CorruptedArcher>());
        Assert.False(stage.endChest.gameObject.activeSelf); // no boss path: no chest, no defeat saved
        Assert.False(SaveStateManager.instance.CheckIfBossIsDefeated(BossNames.CorruptedArcher));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TheMaligdrumsCommandToExplodePassesOverPlainEnemies()
    {
        StageScene stage = BossScene.BuildStage(waveEnemies: 1, spawnInterval: 0.5f);
        BossScene.MakeAreaBossStage(stage, BossScene.MaligdrumPrefab(health: 500, timeBetweenAttacks: 2f));
        stage.waves.hasLastWaveWithBoss = true; // plain enemies keep coming during the fight
        // The last wave uses the stage's plain enemy prefab, so Maligoos are on the field when the
        // boss begins its command.
        stage.waves.lastWaveInfo = new WaveInfo { spawnInfo = new SpawnInfo { enemyPrefab = stage.enemyPrefab, amount = 1 }, timeBetweenSpawns = 0.5f };
        BossScene.Enter();
        Maligdrum boss = BossScene.SummonAreaBoss<Maligdrum>(stage);
        Assert.NotEmpty(Object.FindObjectsOfType<Maligoo>());

        Frames(120); // its first attack is the command, and its ground pound charges to full
        // The command area's y scale is compared to three decimal places.
        Assert.Equal(0.6f, boss.commandAttackCircleArea.localScale.y, 3);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void AMiniBossDropsTheWavesSkillChestAndItsTwinDropsNone()
    {
        StageScene stage = BossScene.BuildStage();
        // Both mini-bosses come from the same wave; two chests are registered, at indices 0 and 1.
        stage.waves.waves[0] = new WaveInfo { spawnInfo = new SpawnInfo { enemyPrefab = BossScene.FrogolemMiniBossPrefab(health: 40), amount = 2 }, timeBetweenSpawns = 0.5f };
        Chest chest = BossScene.AddStageChest(stage);
        BossScene.AddStageChest(stage);
        BossScene.Enter();
        Frames(70);
        FrogolemMiniBoss[] frogolems = Object.FindObjectsOfType<FrogolemMiniBoss>();
        Assert.Equal(2, frogolems.Length);

        // The test depends on FindObjectsOfType returning the twin at index 1.
        Hit(frogolems[1], 100); // the wave's second mini-boss is a twin: no chest of its own
        Assert.False(chest.gameObject.activeSelf);
        Hit(frogolems[0], 100);
        Assert.True(chest.gameObject.activeSelf);
        Assert.Equal(frogolems[0].transform.position, chest.transform.position);
        Assert.False(stage.manager.stageChests[1].activeSelf);
        // Both mini-bosses count as elites defeated, including the twin that dropped no chest.
        Assert.Equal(2, StageStatsManager.instance.elitesDefeated);
        AssertNoScriptExceptions();
    }
}
