// The class kits, the gathering heroes: the Fisherman's rod and the Lumberjack's trees, through the game's own
// classes and the heroes' prefab assets, each with its stage-stats manager counting what the kit did.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives a gathering hero through the game's own classes. It enters a stage, puts the
/// pointer and props at known spots, and gives input through KitGatherScene.Attack or direct
/// animation events. It then steps frames and checks the world objects, the save, the HUD counters
/// and the hero-specific StageStatsManager. The fishing test fixes the rod's roll so its result is
/// predictable. The Lumberjack tests expect the tree spawner to have placed exactly two trees by
/// the time the stage is entered.
/// </summary>
public class KitGatherTests : GameTest
{
    [Fact]
    public void FishermanCastsTheRodAndReelsInAGreatFish()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Fisherman);
        Fisherman fisherman = Assert.IsType<Fisherman>(stage.Player);
        var attack = fisherman.GetComponent<FishermanCharacterAttack>();
        ((FishingRod)attack.currentWeapon).outcomeChances = new List<float> { 0f, 0f, 1f, 0f }; // every roll is "great"
        Vector3 spot = new Vector3(2f, 1f, 0f);

        KitGatherScene.Attack(fisherman, spot); // cast
        FishingBobber bobber = Object.FindObjectOfType<FishingBobber>();
        Frames(40); // the 0.5 s throw
        Vector3 landed = bobber.transform.position;
        Assert.True(Vector3.Distance(spot, landed) < 0.001f); // the pointer's spot
        FishingLine line = bobber.fishingLine;
        Assert.Same(fisherman.fishingLineConectingPoint, line.originPoint);
        // The line sprite is stretched between the rod's connection point and the bobber's, so its
        // width should equal their distance to three decimals.
        Assert.Equal(Vector3.Distance(fisherman.fishingLineConectingPoint.position, bobber.lineConnectingPoint.position), line.spriteRenderer.size.x, 3);
        // With the bobber already in the water, a second tap reels it in instead of casting again.
        KitGatherScene.Attack(fisherman, spot); // reel in
        Frames(1);

        AssertNoScriptExceptions();
        Assert.Null(Object.FindObjectOfType<FishingBobber>());
        Assert.Equal(landed, Object.FindObjectOfType<FishingRodFish>().transform.position);
        // The forced "great" roll (index 2 of outcomeChances) is expected to be saved under the
        // Catfish entry.
        Assert.True(KitGatherScene.IsFishSaved(FishType.Catfish));
        Assert.Equal("1", Object.FindObjectOfType<FishAmountUI>().amountText.text);
        CollectedMaterialInfo caught = Assert.Single(fisherman.GetComponent<CharacterMaterialManager>().collectedMaterials);
        Assert.Equal(("GrasslandsBigFish", 1), (caught.materialInfo.materialName, caught.amount));
        var stats = Assert.IsType<FishermanStageStatsManager>(StageStatsManager.instance);
        // The tuple follows the order trash, regular, big, giant, so only the third slot counts
        // the single great catch.
        Assert.Equal((0, 0, 1, 0), (stats.trashAmount, stats.regularFishAmount, stats.bigFishAmount, stats.giantFishAmount));
    }

    [Fact] // the bear cave challenge grows its cavern trees, whatever the area
    public void LumberjacksTreesGrowInTheBearCaveChallenge()
    {
        StartingScreenScene.BuildPersistentManagers();
        StageScene.Choose(CharacterClass.Lumberjack);
        // The challenge stage is chosen by name, with no stage buff.
        GameplayManager.instance.SetChosenStage("BearCaveChallenge", StageScene.StageIndex, StageBuff.None);
        StageScene.Enter(waveEnemies: 1, spawnInterval: 1000f);

        Assert.Equal(2, Object.FindObjectsOfType<LumberjackTree>().Length);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void LumberjackFellsATreeWithAChargedSwingWhileHisHatchetChopsAnother()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Lumberjack);
        Lumberjack lumberjack = Assert.IsType<Lumberjack>(stage.Player);
        LumberjackTree[] trees = Object.FindObjectsOfType<LumberjackTree>();
        Assert.Equal(2, trees.Length); // the spawner's first trees
        LumberjackTree axeTree = trees[0], hatchetTree = trees[1];
        // Moving the trees after spawn puts the axe tree 1.2 units right, where the charged swing
        // toward the pointer lands.
        axeTree.transform.position = new Vector3(1.2f, 0f, 0f);
        hatchetTree.transform.position = new Vector3(-0.8f, 0f, 0f); // the nearest to the hatchet, which starts at his feet

        KitGatherScene.Attack(lumberjack, axeTree.transform.position, heldFrames: 65); // charged to level 3
        Frames(3);
        Hatchet hatchet = lumberjack.GetHatchet();
        Assert.True(Vector3.Distance(hatchet.transform.position, hatchetTree.transform.position) < 0.3f);
        // Each AttackTree event is one chop, and three chops bring the tree to its Fall state.
        for (int i = 0; i < 3; i++) BossScene.AnimationEvent(hatchet, "AttackTree"); // its chop animation, three times

        AssertNoScriptExceptions();
        Assert.True(axeTree.animator.GetCurrentAnimatorStateInfo(0).IsName("Fall"));
        Assert.True(hatchetTree.animator.GetCurrentAnimatorStateInfo(0).IsName("Fall"));
        Assert.Equal(2, lumberjack.GetAmountOfLumber());
        Assert.Equal("2", Object.FindObjectOfType<LumberAmountUI>().amountText.text);
        var stats = Assert.IsType<LumberjackStageStatsManager>(StageStatsManager.instance);
        // Each felled tree gives one lumber, and the hatchet's counters show that one of the two
        // trees was its work.
        Assert.Equal((1, 1, 1, 1), (stats.treesCut, stats.lumberCollected, stats.treesCutByHatchet, stats.lumberCollectedByHatchet));
    }
}
