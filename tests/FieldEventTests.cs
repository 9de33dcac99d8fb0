/*
 * Tests for field events on a stage: timed spawns at fixed off-screen spawner positions, material
 * drops when an event is defeated, the field being cleared when the area boss falls, and the
 * Huntress blessing filtering aggressive creatures. Each test builds a boss stage and adds
 * spawners through BossScene.AddFieldEvents. It then enters the stage and steps 60 fps frames
 * across the spawn timings. A spawner is unavailable while its event is alive and becomes
 * available again once the event is gone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FieldEventTests : GameTest
{
    /// <summary>
    /// Spawner positions at x = ±30, well outside the view; spawned events appear exactly at these
    /// points.
    /// </summary>
    static readonly Vector3 OffScreen = new Vector3(30f, 0f, 0f);
    static readonly Vector3 OffScreenToo = new Vector3(-30f, 0f, 0f);

    /// <summary>
    /// Only events active in the hierarchy count as live, so defeated events that remain as
    /// inactive objects are left out.
    /// </summary>
    static FieldEvent[] LiveFieldEvents() => Object.FindObjectsOfType<FieldEvent>().Where(e => e.gameObject.activeInHierarchy).ToArray();

    [Fact]
    public void AFieldEventSpawnsOffScreenAfterTheInitialDelayAndDropsItsFieldMaterial()
    {
        StageScene stage = BossScene.BuildStage();
        MaterialInfo fiber = BossScene.Material(21, "AppleconeFiber");
        GameObject applecone = BossScene.FieldEventPrefab("Applecone", FieldEventType.Passive, BossScene.MaterialDropPrefab(fiber));
        FieldEventManager fieldEvents = BossScene.AddFieldEvents(stage, (OffScreen, new[] { applecone }));
        BossScene.Enter();

        // 590 frames come to about 9.83 s, just short of the 10 s first spawn; 20 more frames
        // bring it to about 10.17 s.
        Frames(590); // the first spawn waits 10 s
        Assert.Empty(LiveFieldEvents());
        Frames(20);
        FieldEvent spawned = Assert.Single(LiveFieldEvents());
        Assert.Equal(OffScreen, spawned.transform.position);
        Assert.False(fieldEvents.fieldEventSpawners[0].isAvailable);

        // 100 damage defeats the event. The next frame frees the spawner, counts one field
        // material defeat and leaves one active drop.
        spawned.DoDamageToEnemy(100, 0f, stage.Player.transform.position, false, null, false);
        Frames(1);
        Assert.Empty(LiveFieldEvents());
        Assert.True(fieldEvents.fieldEventSpawners[0].isAvailable);
        Assert.Equal(1, StageStatsManager.instance.fieldMaterialDefeated);
        MaterialCollectable drop = Object.FindObjectsOfType<MaterialCollectable>().Single(m => m.gameObject.activeInHierarchy);

        // Waits about 1.17 s for the drop to land, then walks the hero onto it so it is collected
        // once.
        Frames(70); // the drop lands, then the hero picks it up
        StageScene.WalkTo(stage.Player, drop.transform.position);
        Frames(2);
        CollectedMaterialInfo collected = Assert.Single(stage.Player.GetCollectedMaterialInfo());
        Assert.Same(fiber, collected.materialInfo);
        Assert.Equal(1, collected.amount);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void WhenTheAreaBossFallsTheFieldIsClearedAndOnlyHealingEventsComeBack()
    {
        StageScene stage = BossScene.BuildStage();
        GameObject passive = BossScene.FieldEventPrefab("Applecone", FieldEventType.Passive, BossScene.MaterialDropPrefab(BossScene.Material(21, "AppleconeFiber")));
        GameObject healing = BossScene.FieldEventPrefab("HealingApplecone", FieldEventType.Healing, BossScene.MaterialDropPrefab(BossScene.Material(22, "Apple")));
        BossScene.AddFieldEvents(stage, (OffScreen, new[] { passive }), (OffScreenToo, new[] { passive }));
        stage.waves.isAreaBossStage = true;
        BossScene.Enter();
        // By about 10.17 s, both passive spawners have an event out.
        Frames(610);
        Assert.Equal(2, LiveFieldEvents().Length);

        // The second spawner now holds only a healing creature (as a blessing or stage setting could weigh it).
        FieldEventSpawner second = stage.manager.fieldEventManager.fieldEventSpawners[1];
        // The spawner gets a new spawn list holding only the healing creature at chance 1.
        second.fieldEvents[0] = new FieldEventSpawnInfo { fieldEventPrefab = healing, spawnChance = 1f };
        stage.manager.KillAllEnemies(); // what the area boss's death does
        Frames(1);
        Assert.Empty(LiveFieldEvents());
        // Events removed this way drop no material, unlike the defeat in the test above.
        Assert.Empty(Object.FindObjectsOfType<MaterialCollectable>()); // cleared creatures drop nothing

        // About 5.17 s covers one 5 s tick. Only the healing spawner at OffScreenToo spawns again,
        // while the spawner with only passive creatures stays empty.
        Frames(310); // the spawn tick (5 s)
        FieldEvent spawned = Assert.Single(LiveFieldEvents());
        Assert.Equal(FieldEventType.Healing, spawned.fieldEventType);
        Assert.Equal(OffScreenToo, spawned.transform.position);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TheHuntressBlessingKeepsAggressiveCreaturesFromSpawning()
    {
        StageScene stage = BossScene.BuildStage();
        GameObject drop = BossScene.MaterialDropPrefab(BossScene.Material(21, "Fur"));
        GameObject aggressive = BossScene.FieldEventPrefab("AngryApplecone", FieldEventType.Aggresive, drop);
        GameObject applecone = BossScene.FieldEventPrefab("Applecone", FieldEventType.Passive, drop);
        FieldEventManager fieldEvents = BossScene.AddFieldEvents(stage, (OffScreen, new[] { aggressive, applecone }));
        FieldEventSpawner spawner = fieldEvents.transform.GetChild(0).GetComponent<FieldEventSpawner>();
        // A chance of 1000 would make the aggressive creature win almost every draw, unless the
        // blessing removes it.
        spawner.fieldEvents[0] = new FieldEventSpawnInfo { fieldEventPrefab = aggressive, spawnChance = 1000f };
        // The statue the player set in the gallery.
        BlessingSystemManager.instance.currentStatues.Add(StageSystemsScene.Statue<HuntressBlessingStatue>());
        BossScene.Enter();

        // On entering the stage the blessing sets the aggressive entry's chance to 0, so only the
        // passive creature can spawn.
        Assert.Equal(0f, spawner.fieldEvents[0].spawnChance);
        Frames(610); // the first spawn tick
        FieldEvent spawned = Assert.Single(LiveFieldEvents());
        Assert.Equal(FieldEventType.Passive, spawned.fieldEventType);
        AssertNoScriptExceptions();
    }
}
