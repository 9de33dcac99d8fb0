// The Fisherman's kit: a Fisherman run (started from the selection screen, the hero spawned from
// his prefab) whose level-up offers and skill chests draw from his shipped skill pool.
using System.Linq;
using UnityEngine;
using Xunit;
using static HeroScene;

public class KitFishermanTests : GameTest
{
    const int BoatVoyageID = 3, HarpoonThrowID = 4, Rerolls = 60;

    /// <summary>
    /// One level up: the effect's animation opens the window, the town hall's rerolls draw the offers again until
    /// one the test wants is there, and the pointer picks it.
    /// </summary>
    static CharacterSkill TakeAtLevelUp(StageScene stage, LevelUpUIManager panel, System.Func<CharacterSkill, bool> wanted)
    {
        stage.Player.IncreaseExperience(0, true);
        Frames(2);
        FinishLevelUpClip(stage.Player);
        Frames(1);
        panel.FinishShowing();
        LevelUpChosenSkillUIHolder offer;
        for (int rerolls = 0; (offer = panel.chosenSkillsHolders.FirstOrDefault(h => wanted(h.GetSkillInfo()))) == null; rerolls++)
        {
            Assert.True(rerolls < Rerolls, "never offered");
            stage.Player.OnTurnPageLeftUI(Press());
            panel.FinishShowing();
        }
        CharacterSkill skill = offer.GetSkillInfo();
        offer.SelectSkill();
        stage.Player.OnSelectUI(Press());
        panel.FinishHiding();
        Frames(2);
        return skill;
    }

    [Fact]
    public void BoatVoyageAndHarpoonThrowTakenAtLevelUpActAndASkillChestLevelsUpWhatHeHolds()
    {
        StartingScreenScene.BuildPersistentManagers();
        SaveStateManager.instance.UnlockRerollSystem();
        SaveStateManager.instance.SaveStatBuffInfo(StatName.RerollCount, Rerolls);
        StageScene stage = EnterRunFromSelection(CharacterClass.Fisherman);
        Fisherman fisherman = Assert.IsType<Fisherman>(stage.Player);
        LevelUpUIManager panel = BuildLevelUpPanel(stage.ui);
        StageSystemsScene.GivePassiveSkillRow(stage.ui);
        stage.ui.passiveSkillsUIManager.levelLocalizedLabel = new UnityEngine.Localization.LocalizedString("Gameplay", "Level"); // as the HUD holds it
        ChestUIManager window = stage.ChestWindow();
        var skills = stage.Part<CharacterSkillManager>();

        TakeAtLevelUp(stage, panel, s => s.skillID == BoatVoyageID);
        TakeAtLevelUp(stage, panel, s => s.skillID == HarpoonThrowID);
        CharacterSkill third = TakeAtLevelUp(stage, panel, s => s.skillID != BoatVoyageID && s.skillID != HarpoonThrowID && s.maxLevel > 1);
        Assert.Equal(new[] { BoatVoyageID, HarpoonThrowID }, new[] { stage.ui.skillIndicators[0].GetSkillID(), stage.ui.skillIndicators[1].GetSkillID() });

        // Skill 2 throws a harpoon at the pointer: its roll is drawn and it hits the enemy on the way.
        Vector3 start = fisherman.transform.position;
        Enemy[] enemies = KitBranchScene.StandingEnemies(100, start + new Vector3(1.5f, 0f, 0f), start + new Vector3(-1.5f, 0f, 0f));
        PointMouseAt(start + new Vector3(3f, 0f, 0f));
        skills.OnSkill2(Press());
        Frames(20);
        HarpoonProjectile harpoon = Object.FindObjectOfType<HarpoonProjectile>();
        Assert.InRange(harpoon.animator.GetFloat("outcomeIndex"), 0f, 3f);
        Assert.True(Health(enemies[0]) <= 90);

        // Skill 1 puts him on the boat and dashes him at the pointer, through the other enemy; the roll brings the
        // shark (a fail), the dolphins (great) or nothing.
        skills.FinishSkillAnimation();
        PointMouseAt(start + new Vector3(-3f, 0f, 0f));
        skills.OnSkill1(Press());
        Assert.True(fisherman.IsOnBoat());
        bool shark = Object.FindObjectOfType<BoatVoyageShark>() != null;
        Assert.Equal(shark ? 1f : 0f, fisherman.GetComponent<Animator>().GetFloat("isSharkActive"));
        Assert.False(shark && Object.FindObjectOfType<DolphinSpawner>() != null);
        Frames(40);
        Assert.True(fisherman.transform.position.x < start.x - 2.5f);
        Assert.True(Health(enemies[1]) <= 90);

        // A skill chest levels up one of the three skills he holds.
        int[] held = { BoatVoyageID, HarpoonThrowID, third.skillID };
        Assert.All(held, id => Assert.Equal(2, skills.GetDisplayLevelOfObtainedSkill(id)));
        Chest chest = StageBranchScene.SkillChest(fisherman.transform.position + new Vector3(0f, 2f, 0f), 20);
        StageScene.WalkTo(fisherman, chest.transform.position);
        Assert.True(window.gameObject.activeSelf);
        int leveled = Assert.Single(held, id => skills.GetDisplayLevelOfObtainedSkill(id) == 3);
        Assert.Equal(skills.GetSkillByID(leveled).skillName + " - Lv 2", window.skillName.text);
        Assert.Equal(2, skills.GetSkillByID(leveled).GetCurrentLevel());
        window.FinishShowing();
        fisherman.OnSelectUI(Press());
        window.FinishHiding();
        AssertNoScriptExceptions();
    }

    [Fact]
    public void FindABetterSpotSwimsTheBobberInTheWaterToThePointerAndFromLevelThreeLeavesAWhirlpool()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Fisherman);
        Fisherman fisherman = Assert.IsType<Fisherman>(stage.Player);
        var skills = stage.Part<CharacterSkillManager>();
        fisherman.GetSkill(skills.characterSkills.Single(s => s.skillName == "FindABetterSpot"));
        CharacterSkill spot = skills.GetSkillByID(14);
        spot.LevelUpSkill();
        spot.LevelUpSkill(); // level 3
        KitGatherScene.Attack(fisherman, fisherman.transform.position + new Vector3(2f, 0f, 0f)); // the rod's cast
        Frames(40); // the bobber lands in the water
        FishingBobber bobber = Object.FindObjectOfType<FishingBobber>();

        skills.FinishSkillAnimation();
        Vector3 better = fisherman.transform.position + new Vector3(2f, 2f, 0f);
        PointMouseAt(better);
        skills.OnSkill1(Press());
        Assert.True(spot.IsInCooldown());
        Frames(120); // at 3 a second (level 2 on) it swims the 2 units up

        AssertNoScriptExceptions();
        Assert.True(Vector3.Distance(better, bobber.transform.position) < 0.1f);
        Assert.NotNull(Object.FindObjectOfType<SuckingWhirlpool>());
        Assert.Null(Object.FindObjectOfType<WaterPillar>()); // the pillars on the way come at level 4
    }

    [Fact]
    public void ACrabCageOpensIntoItsCrabWhenHeWalksOntoItOnlyOnceTheCatchIsReady()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Fisherman);
        Fisherman fisherman = Assert.IsType<Fisherman>(stage.Player);
        var skills = stage.Part<CharacterSkillManager>();
        fisherman.GetSkill(skills.characterSkills.Single(s => s.skillName == "CrustaceanFrustration"));
        ((CrustaceanFrustration)skills.GetSkillByID(13)).outcomeChances = new() { 0f, 0f, 0f, 1f }; // a sure perfect catch
        PointMouseAt(fisherman.transform.position + new Vector3(2f, 0f, 0f));
        skills.OnSkill1(Press());
        CageFishingCage cage = Object.FindObjectOfType<CageFishingCage>();
        Vector3 cageSpot = cage.transform.position, away = cageSpot + new Vector3(3f, 0f, 0f);
        Assert.Equal(1, skills.GetSkillByID(13).GetCurrentNumberOfUses()); // one of its two cages left

        StageScene.WalkTo(fisherman, away);
        KitCraftScene.AnimationEvent(cage, "PlaceFinish"); // the cage is down: its catch gets ready in 3 s
        StageScene.WalkTo(fisherman, cageSpot);
        Assert.False(cage == null); // too early
        StageScene.WalkTo(fisherman, away);
        Frames(190);
        StageScene.WalkTo(fisherman, cageSpot);

        Assert.True(cage == null);
        CageFishingCrustacean crab = Object.FindObjectOfType<CageFishingCrustacean>();
        Assert.Equal(cageSpot, crab.transform.position);

        // The perfect crab's claw closes on an enemy in range at double size.
        stage.waves.SpawnNewEnemyAtLocation(StageScene.MakeEnemyPrefab("Target", 100, false), cageSpot + new Vector3(0f, 1f, 0f));
        KitCraftScene.AnimationEvent(crab, "CanAttack");
        Frames(2);
        KitCraftScene.AnimationEvent(crab, "SpawnClawAttack");
        Assert.Equal(new Vector3(2f, 2f, 2f), Object.FindObjectOfType<PincerAttack>().transform.localScale);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void SubaquaticTrailblazerDivesHimUnderForItsTimeAndTheRolledFishSurfacesWhereHeComesUp()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Fisherman);
        Fisherman fisherman = Assert.IsType<Fisherman>(stage.Player);
        var skills = stage.Part<CharacterSkillManager>();
        fisherman.GetSkill(skills.characterSkills.Single(s => s.skillName == "SubaquaticTrailblazer"));
        Vector3 start = fisherman.transform.position;
        PointMouseAt(start + new Vector3(3f, 0f, 0f));
        skills.OnSkill1(Press());
        Assert.True(fisherman.Playing("DiveStart"));

        Frames(40); // the 0.5 s dash at 6 a second, then under water
        Assert.InRange(fisherman.transform.position.x - start.x, 2.8f, 3.1f);
        Assert.True(fisherman.diveIndicator.gameObject.activeSelf);
        Assert.Single(Object.FindObjectsOfType<WaterPillar>()); // the splash where he went under
        Frames(185); // his 3 s under water

        Assert.False(fisherman.diveIndicator.gameObject.activeSelf);
        Assert.Equal(2, Object.FindObjectsOfType<WaterPillar>().Length); // and where he comes up
        Assert.True(fisherman.Playing("DiveStop"));
        KitCraftScene.AnimationEvent(fisherman, "SpawnSubaquaticTrailblazerOutcome");
        KitCraftScene.AnimationEvent(fisherman, "SubaquaticTrailblazerFinished");
        Frames(2);

        AssertNoScriptExceptions();
        SubaquaticTrailblazerFish fish = Object.FindObjectOfType<SubaquaticTrailblazerFish>();
        Assert.Equal(fisherman.transform.position, fish.transform.position);
        Assert.InRange(fish.GetComponent<Animator>().GetFloat("outcomeIndex"), 0f, 3f);
        Assert.False(stage.Part<CharacterStatus>().isImmobilized);
    }
}
