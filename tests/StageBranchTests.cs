// Branch tests of the stage: the paths the other stage tests left
// untested (difficulty branches, filler rewards, mail and weapon pickups, skill/material chests, boss and secret
// stage ends, the fail screen's gold loss and 30 s gathering rule).
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;
using static HeroScene;
using static StageBranchScene;

public class StageBranchTests : GameTest
{
    /// <summary>
    /// The tests read and write saved state through this shorthand to the manager's static
    /// instance.
    /// </summary>
    static SaveStateManager Save => SaveStateManager.instance;

    // ---- difficulty ----

    [Theory]
    [InlineData(DifficultySetting.Hard, 7, 150, 0.3f, false)]
    [InlineData(DifficultySetting.Malignous, 10, 200, 0.4f, true)]
    public void HardAndMalignousGrowPlainMaterialRewardsGoldAndDropChances(DifficultySetting difficulty, int material, int gold, float dropChance, bool vignette)
    {
        // The ore is a plain material and the design a CollectibleDesign, so the two reward rows
        // show which kind the difficulty scales and which it leaves alone.
        MaterialInfo ore = Material(1), design = Material(2, MaterialType.Design);
        // Rewards and the drop table go in through beforeStart, before the scene activates. On
        // Hard the ore's 5 becomes 7, the 100 win gold set by Enter becomes 150 and the 0.2 drop
        // chance 0.3; on Malignous all three double to 10, 200 and 0.4.
        StageScene stage = StageBranchScene.Enter(difficulty, beforeStart: s =>
        {
            s.WinRewards((ore, 5), (design, 1));
            s.manager.stageMaterials.Add(new MaterialDropInfo { materialPrefab = new GameObject("OreDrop"), dropChance = 0.2f });
        });

        Assert.Equal(material, stage.manager.materialsForWinning[0].amount);
        Assert.Equal(1, stage.manager.materialsForWinning[1].amount); // a design keeps its amount
        Assert.Equal(gold, stage.manager.amountOfGoldForWinning);
        // Compared to 4 decimal places, since 0.2 scaled in float need not land exactly on 0.3 or
        // 0.4.
        Assert.Equal(dropChance, stage.manager.stageMaterials[0].dropChance, 4);
        // Only Malignous is expected to show the vignette, at 0.45 intensity; Hard leaves it at
        // zero.
        stage.manager.postProcessVolume.profile.TryGet(out Vignette v);
        Assert.Equal(vignette ? 0.45f : 0f, v.intensity.value);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void ExplorerSkipsCombatOpensTheExitsAtOnceAndSavesNoCompletion()
    {
        // Explorer is expected to begin in the stage-end state at once: exit collider enabled, the
        // go-to-exit prompt shown and the progress text replaced by the difficulty name. The short
        // 1 s interval gives the enemy's absence below its meaning.
        StageScene stage = StageBranchScene.Enter(DifficultySetting.Explorer, spawnInterval: 1f);
        Assert.True(stage.manager.IsStageEnding());
        Assert.True(stage.exit.exitCollider.enabled);
        Assert.True(stage.ui.gotoTheExitUI.activeSelf);
        Assert.Equal("Explorer", stage.ui.stageProgressText.text);

        Frames(120); // the wave's 1 s spawn never comes
        Assert.Empty(Object.FindObjectsOfType<Maligoo>());

        // Reaching the exit still shows the clear screen and sets hasCompletedStage, yet the saved
        // completion state for this stage stays empty.
        StageScene.WalkTo(stage.Player, stage.exit.transform.position);
        Assert.True(stage.ui.stageClearUIManager.gameObject.activeSelf);
        Assert.True(GameplayManager.instance.hasCompletedStage);
        Assert.Empty(Save.LoadStageCompleteCharacterState(StageScene.AreaIndex, StageScene.StageIndex));
        AssertNoScriptExceptions();
    }

    // ---- mail and weapon pickups ----

    [Fact]
    public void MailOnTheGroundIsDiscoveredWhenWalkedOverAndMailAlreadyFoundIsNotPlaced()
    {
        StageScene stage = StageBranchScene.Enter();
        // News 4 is marked discovered before its pickup exists, so that pickup is gone after one
        // frame while the secret one remains.
        Save.DiscoverNews(4);
        MailCollectable news = Mail(MailType.News, 4, new Vector3(-3f, 0f, 0f));
        MailCollectable secret = Mail(MailType.Secret, 2, new Vector3(3f, 0f, 0f));
        Frames(1);
        Assert.True(news == null); // already discovered: removed at Start

        StageScene.WalkTo(stage.Player, secret.transform.position);
        // Unity's overloaded == reports a destroyed object as null, which is why these checks
        // compare with == rather than using Assert.Null.
        Assert.True(secret == null);
        Assert.True(Save.IsSecretDiscovered(2));
        // Secret 2 and letter 2 share an id but are tracked apart, so collecting the secret must
        // not mark the letter.
        Assert.False(Save.IsLetterDiscovered(2));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TheBlacksmithPicksUpTheLegendaryWeaponTheMythicalForgeDropsOnlyWithAFreeHand()
    {
        StageScene stage = StageBranchScene.Enter(hero: CharacterClass.Blacksmith);
        Blacksmith smith = Assert.IsType<Blacksmith>(stage.Player);
        var attack = smith.GetComponent<BlacksmithCharacterAttack>();
        Spear spear = KitCraftScene.Spear;
        // The spear is equipped and worn down by 20 first, so the 30/30 shown later proves the
        // mold refilled it.
        attack.EquipWeapon(spear);
        spear.DecreaseWeaponDurability(20);

        // The mold takes the weapon from his hand, refills it and (animation event) drops it as a legendary pickup.
        MythicalForgeMold mold = ForgeMold(new Vector3(4f, 0f, 0f));
        // Starting the mold takes the spear out of the hand; SpawnWeapon, called here by hand,
        // drops it as the one WeaponCollectable in the scene.
        mold.StartCreatingLegendaryWeapon(spear);
        Assert.False(smith.HasWeaponEquipped());
        mold.SpawnWeapon();
        WeaponCollectable dropped = Object.FindObjectOfType<WeaponCollectable>();
        Assert.NotNull(dropped);

        // Walking onto the mold's spot picks the spear up again: the same object returns to the
        // hand, the animator's IsLegendaryWeapon float reads 1 and the durability text is full.
        StageScene.WalkTo(smith, mold.transform.position);
        Assert.True(dropped == null);
        Assert.Same(spear, attack.currentWeapon);
        Assert.Equal(1f, smith.GetComponent<Animator>().GetFloat("IsLegendaryWeapon"));
        Assert.Equal("30/30", Object.FindObjectOfType<WeaponDurabilityUI>().durabilityText.text);

        // A hand already holding a weapon leaves the next one on the ground.
        WeaponCollectable second = DroppedWeapon(KitCraftScene.Spear, new Vector3(-4f, 0f, 0f));
        // The second spear is a fresh clone lying 8 units from the first; with the legendary spear
        // held, walking over it leaves the pickup in place and the hand unchanged.
        StageScene.WalkTo(smith, second.transform.position);
        Assert.False(second == null);
        Assert.Same(spear, attack.currentWeapon);
        AssertNoScriptExceptions();
    }

    // ---- skill and material chests ----

    [Fact]
    public void ASkillChestLevelsUpAnOwnedSkillAndGivesItsGold()
    {
        StageScene stage = StageBranchScene.Enter();
        ChestUIManager window = stage.ChestWindow();
        CharacterSkillManager skills = stage.Part<CharacterSkillManager>();
        // Skill 10 is looked up in the hero's own pool and a clone added as owned, giving the
        // chest one skill it can level.
        CharacterSkill idol = skills.characterSkills.Find(s => s.skillID == 10); // the pool's Protection Idol
        skills.AddNewSkill(Object.Instantiate(idol));
        Chest chest = SkillChest(new Vector3(2f, 0f, 0f), 20);

        // Touching the chest pauses the game with timeScale 0, names the skill's next level in the
        // window and has already credited the chest's 20 gold.
        StageScene.WalkTo(stage.Player, chest.transform.position);
        Assert.True(window.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("ProtectionIdol - Lv 2", window.skillName.text);
        Assert.Equal(3, skills.GetDisplayLevelOfObtainedSkill(10)); // now level 2
        Assert.Equal(20, stage.Player.GetCollectedGold());

        // Closing takes the window's show end, a select press and the hide end in that order; only
        // after FinishHiding does time resume and input return to the Player action map.
        window.FinishShowing();
        stage.Player.OnSelectUI(Press());
        window.FinishHiding();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Player", stage.Player.GetPlayerInput().currentActionMap.name);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void ASkillChestWithNothingToLevelGivesAFifthOfTheWinMaterialsAndItsGoldOnce()
    {
        MaterialInfo ore = Material(1);
        // 12 of the ore is the only win reward, so the chest's fifth is 12 / 5 = 2.4, shown and
        // collected as 2.
        StageScene stage = StageBranchScene.Enter(beforeStart: s => s.WinRewards((ore, 12)));
        ChestUIManager window = stage.ChestWindow();
        Chest chest = SkillChest(new Vector3(2f, 0f, 0f), 20);

        StageScene.WalkTo(stage.Player, chest.transform.position);
        Assert.True(window.gameObject.activeSelf);
        Assert.Equal("2", window.materialHolders[0].materialAmount.text);
        // With one reward kind only the first of the three material holders is filled; the second
        // stays hidden.
        Assert.False(window.materialHolders[1].gameObject.activeSelf);
        CollectedMaterialInfo got = Assert.Single(stage.Player.GetCollectedMaterialInfo());
        Assert.Equal((1, 2), (got.materialInfo.materialID, got.amount));
        // The gold text is read after RevealGoldAmount, and the collected gold is 20, the chest's
        // amount counted a single time.
        window.RevealGoldAmount();
        Assert.Equal("20", window.goldText.text);
        Assert.Equal(20, stage.Player.GetCollectedGold());
        AssertNoScriptExceptions();
    }

    // ---- boss and secret stage ends, secret exit ----

    [Fact]
    public void ClearingTheAreaBossStageCompletesItAndTheAreaAndGoesToAreaSelection()
    {
        StageScene stage = StageBranchScene.Enter();
        // The boss flag is set after the scene started; StartStageEnd then opens the exits so
        // walking to the exit clears the stage.
        GameplayManager.instance.isAreaBossStage = true;
        stage.manager.StartStageEnd();
        StageScene.WalkTo(stage.Player, stage.exit.transform.position);

        // Continuing loads AreaSelection, the stage is saved Completed and the area is flagged
        // completed for the session.
        Assert.Equal("AreaSelection", ContinueToNextScene(stage));
        Assert.Equal((int)StageState.Completed, Save.LoadStageState(StageScene.AreaIndex, StageScene.StageIndex));
        Assert.True(GameplayManager.instance.hasCompletedArea);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void AnAreaBossStageWithExitsMissingInAnAlreadyCompletedAreaGoesBackToTheAreaMap()
    {
        StageScene stage = StageBranchScene.Enter();
        GameplayManager.instance.isAreaBossStage = true;
        // The stage is saved with exits missing and its area already completed before
        // FinishStage(0, false) ends it directly, with no walk to an exit.
        Save.SaveStageState(StageScene.AreaIndex, StageScene.StageIndex, StageState.ExitsMissing);
        Save.SaveAreaState(StageScene.AreaIndex, StageState.Completed);
        stage.manager.FinishStage(0, false);

        // This path returns to the area's own scene, keeps the ExitsMissing state and does not
        // flag the area as completed.
        Assert.Equal(StageScene.AreaName, ContinueToNextScene(stage));
        Assert.Equal((int)StageState.ExitsMissing, Save.LoadStageState(StageScene.AreaIndex, StageScene.StageIndex));
        Assert.False(GameplayManager.instance.hasCompletedArea);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void ASecretExitOfTheSecretLastStageOpensItsSecretAreaAtAreaSelection()
    {
        // The secret-stage fields and the exit's index 1 and secret flag are set in beforeStart,
        // before the scene activates.
        StageScene stage = StageBranchScene.Enter(beforeStart: s =>
        {
            s.manager.isSecretLastStage = true;
            s.manager.secretAreaIndexToOpen = 5;
            s.exit.exitIndex = 1;
            s.exit.isSecretExit = true;
        });
        stage.manager.StartStageEnd();
        StageScene.WalkTo(stage.Player, stage.exit.transform.position);
        // Passing the secret exit records index 1 and the secret flag in GameplayManager;
        // continuing then goes to AreaSelection with area index 5 carried on to open.
        Assert.True(GameplayManager.instance.lastExitWasSecret);
        Assert.Equal(1, GameplayManager.instance.completedStageExitIndex);

        Assert.Equal("AreaSelection", ContinueToNextScene(stage));
        Assert.Equal((int)StageState.Completed, Save.LoadStageState(StageScene.AreaIndex, StageScene.StageIndex));
        Assert.True(GameplayManager.instance.hasCompletedSecretLastStage);
        Assert.Equal(5, GameplayManager.instance.secretAreaIndexToOpen);
        AssertNoScriptExceptions();
    }

    // ---- death ----

    [Fact]
    public void DyingOnAStageThatTakesEverythingLosesTheRunsGold()
    {
        // loseEverythingCollected is set before start and 30 gold is gained during the run;
        // FailStage must then show the fail screen with the gold at zero both on screen and in the
        // save.
        StageScene stage = StageBranchScene.Enter(beforeStart: s => s.manager.loseEverythingCollected = true);
        stage.Player.IncreaseGoldAmount(30, true);
        stage.manager.FailStage();

        Assert.True(stage.ui.stageFailUIManager.gameObject.activeSelf);
        Assert.Equal("0", stage.ui.goldUIManager.goldText.text);
        Assert.Equal(0, Save.LoadGoldAmount());
        AssertNoScriptExceptions();
    }

    [Theory]
    [InlineData(29, 1000)]
    [InlineData(31, 1050)]
    public void GatheringAndTheBankOnlyYieldWhenTheHeroDiesAfterThirtySeconds(int secondsAlive, int bankAfter)
    {
        // The bank settings go in before start and UpdateFinancingSystemSystem is called after
        // them, so the run begins with a 0.05 rate, a 20000 cap and 1000 already collected.
        StageScene stage = StageBranchScene.Enter(beforeStart: s =>
        {
            Save.SetFinancingSystemAmountPerRun(0.05f);
            Save.SetFinancingSystemMaxAmount(20000);
            Save.SetFinancingSystemAmountCollected(1000);
            FinancingSystemManager.instance.UpdateFinancingSystemSystem();
        });
        // secondsAlive times 10 steps of 0.1 s simulate 29 or 31 seconds alive, one case on each
        // side of the 30 s rule.
        for (int i = 0; i < secondsAlive * 10; i++) EngineLoop.Step(0.1f);
        stage.manager.FailStage();

        // Dying at 29 s keeps the bank at 1000; at 31 s it is expected at 1050, 50 more, which
        // equals 0.05 of the 1000.
        Assert.Equal(bankAfter, Save.LoadFinancingSystemCollectedAmount());
        AssertNoScriptExceptions();
    }

    // ---- max-level filler rewards ----

    [Fact]
    public void WithNoSkillsLeftTheOffersAreFillersAndTheStageMaterialOneGivesATenthOfItsReward()
    {
        MaterialInfo ore = Material(1);
        StageScene stage = StageBranchScene.Enter(beforeStart: s =>
        {
            s.WinRewards((ore, 10));
            // Rerolls are unlocked with 40 of them so the loop below has room to redraw the
            // offers.
            Save.UnlockRerollSystem();
            Save.SaveStatBuffInfo(StatName.RerollCount, 40);
        });
        LevelUpUIManager panel = BuildLevelUpPanel(stage.ui);
        panel.materialSkillScriptable = MaterialFiller();
        // With the pool emptied, only the filler offers remain for the level-up window to draw.
        stage.Player.GetComponent<CharacterSkillManager>().characterSkills.Clear(); // every pool skill already taken at its max level
        // Experience, frames, the finished level-up clip and FinishShowing are taken in this order
        // before the offers are read.
        stage.Player.IncreaseExperience(10, false);
        Frames(2);
        FinishLevelUpClip(stage.Player);
        Frames(1);
        panel.FinishShowing();

        // Gold always, the stage material (it has one), one heal at most; reroll until the material is drawn.
        int offer;
        // Each pass rerolls with the turn-page-left input and ends the new show; the assert on the
        // reroll text makes the test fail rather than loop once the count reaches 0.
        while ((offer = panel.chosenSkillsHolders.FindIndex(h => h.GetSkillInfo().skillType == SkillType.MaterialSkill)) < 0)
        {
            Assert.NotEqual("0", panel.rerollAmountText.text);
            stage.Player.OnTurnPageLeftUI(Press());
            panel.FinishShowing();
        }
        SkillType[] offered = panel.chosenSkillsHolders.Select(h => h.GetSkillInfo().skillType).ToArray();
        Assert.All(offered, t => Assert.Contains(t, new[] { SkillType.GoldSkill, SkillType.MaterialSkill, SkillType.InstantHealSkill }));
        Assert.True(offered.Count(t => t == SkillType.InstantHealSkill) <= 1);
        // The material filler gives a tenth of the ore's win reward of 10, so its amount reads 1.
        Assert.Equal("1", panel.chosenSkillsHolders[offer].amountText.text);

        // Selecting that offer and confirming adds one ore, id 1 and amount 1, as the run's only
        // collected material.
        panel.SelectSkill(offer);
        stage.Player.OnSelectUI(Press());
        CollectedMaterialInfo got = Assert.Single(stage.Player.GetCollectedMaterialInfo());
        Assert.Equal((1, 1), (got.materialInfo.materialID, got.amount));
        Assert.Equal(10, stage.manager.materialsForWinning[0].amount); // the win reward itself is untouched
        AssertNoScriptExceptions();
    }
}
