/*
 * Two collection tests on a Sculptor stage. In the first, a gold coin built like its prefab is
 * dropped near the hero and must reach him with the difficulty and stage buff multipliers applied.
 * In the second, damage taken and healing during a run must appear in the Sculptor's stats on the
 * clear screen. Both start from EnterStage, which builds the persistent managers and picks the
 * buff and difficulty before entering.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class StageCollectTests : GameTest
{
    static StageScene EnterStage(StageBuff buff, DifficultySetting difficulty)
    {
        StartingScreenScene.BuildPersistentManagers();
        StageScene.Choose(CharacterClass.Sculptor, buff, difficulty);
        return StageScene.Enter(waveEnemies: 2, spawnInterval: 30f);
    }

    /// <summary>A dropped gold coin as its prefab is: a trigger tagged Collectible with its motion curves.</summary>
    static GoldCollectable DropGold(Vector3 position, int amount)
    {
        var go = new GameObject("Gold", typeof(CircleCollider2D), typeof(SoundEffectsManager));
        go.tag = "Collectible";
        go.GetComponent<CircleCollider2D>().isTrigger = true;
        go.GetComponent<CircleCollider2D>().radius = 0.2f;
        go.transform.position = position;
        GoldCollectable gold = go.AddComponent<GoldCollectable>();
        gold.goldAmount = amount;
        gold.collectableType = CollectableType.Gold;
        gold.soundEffectsManager = go.GetComponent<SoundEffectsManager>();
        gold.spriteTransform = StartingScreenScene.Child(go, "Sprite").transform;
        // Both curves are flat: a launch height of 0 keeps the coin on the ground and a constant 8
        // drives its pull, so 60 frames are enough for the coin placed 1.5 units from the hero to
        // be collected.
        gold.dropLaunchYPosition = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0f));
        gold.magnetizeVelocity = new AnimationCurve(new Keyframe(0f, 8f), new Keyframe(1f, 8f));
        return gold;
    }

    [Fact]
    public void GoldInTheMagnetRangeFliesToTheHeroWithDifficultyAndStageBuffApplied()
    {
        StageScene stage = EnterStage(StageBuff.Gold, DifficultySetting.Hard);
        GoldCollectable gold = DropGold(new Vector3(1.5f, 0f, 0f), 10);

        Frames(60);
        Assert.False(gold.gameObject.activeSelf);
        Assert.Equal(40, stage.Player.GetCollectedGold()); // 10, doubled on Hard, doubled again by the Gold buff
        Assert.Equal("40", stage.ui.goldUIManager.goldText.text);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void StageStatsCountedDuringTheRunShowOnTheClearScreen()
    {
        StageScene stage = EnterStage(StageBuff.None, DifficultySetting.Normal);
        // Two damage and one heal happen before 30 frames pass; after FinishStage the clear
        // screen's stats holder must hold the Sculptor's panel reporting 1 heart healed.
        stage.Player.DoDamageToCharacter(2, stage.Player.transform.position + Vector3.left);
        stage.Player.HealCharacter(1);
        Frames(30);

        stage.manager.FinishStage(0, false);
        SculptorStageStatsUI stats = stage.ui.stageClearUIManager.stageStatsHolder.GetComponentInChildren<SculptorStageStatsUI>();
        Assert.NotNull(stats);
        Assert.Equal("1", stats.heartsHealedText.text);
        Assert.Equal("0:00", stats.battleDurationText.text); // half a second of battle
        AssertNoScriptExceptions();
    }
}
