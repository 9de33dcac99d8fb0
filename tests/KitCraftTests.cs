// The craft heroes' kits (Farmer, Blacksmith, Alchemist), each through the game's own classes, with the
// hero's stage-stats manager counting what the kit did.
using UnityEngine;
using Xunit;
using static HeroScene;

public class KitCraftTests : GameTest
{
    [Fact]
    public void FarmerGrowsTwoCropsTheFirstBecomesHisWeaponTheSecondGoesToTheBasket()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Farmer);
        Farmer farmer = Assert.IsType<Farmer>(stage.Player);
        var attack = farmer.GetComponent<FarmerCharacterAttack>();
        var skills = farmer.GetComponent<CharacterSkillManager>();
        farmer.GetSkill(KitCraftScene.Carrodrill);
        FarmerStockSpecialUI basket = Object.FindObjectOfType<FarmerStockSpecialUI>();
        PointMouseAt(new Vector3(10f, 0f, 0f));

        var crops = new System.Collections.Generic.List<CropWeapon>();
        for (int crop = 0; crop < 2; crop++)
        {
            StageScene.WalkTo(farmer, Vector3.zero);
            skills.OnSkill1(Press()); // Carrodrill plants a seed at the firing point, just beyond the harvesting radius
            Seed seed = Object.FindObjectOfType<Seed>();
            crops.Add(seed.cropWeapon);
            for (int i = 0; i < 3; i++)
            {
                farmer.OnSpecialSkill(Press()); // each swipe of the watering can lands on the seed
                Frames(2);
            }
            Assert.True(seed.IsCropFullyGrown());
            StageScene.WalkTo(farmer, seed.transform.position); // the harvesting radius picks it
            Assert.Null(Object.FindObjectOfType<Seed>());
            Frames(5 * 60); // the can refills and Carrodrill cools down
        }

        AssertNoScriptExceptions();
        Assert.Same(crops[0], attack.currentWeapon);
        Assert.Equal(crops, attack.currentCollectedWeapons);
        Assert.Same(crops[1].miniIcon, basket.cropImages[0].sprite);
        Assert.Same(basket.noImageSprite, basket.cropImages[1].sprite);
        var stats = Assert.IsType<FarmerStageStatsManager>(StageStatsManager.instance);
        Assert.Equal((2, 2), (stats.cropsPlanted, stats.cropsHarvested));
    }

    [Fact]
    public void BlacksmithForgesASpearFromTheForgingMenuWearsItAndRepairsIt()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Blacksmith);
        Blacksmith smith = Assert.IsType<Blacksmith>(stage.Player);
        var attack = smith.GetComponent<BlacksmithCharacterAttack>();
        WeaponDurabilityUI durability = Object.FindObjectOfType<WeaponDurabilityUI>();
        PointMouseAt(new Vector3(10f, 0f, 0f));

        // No weapon yet: the special command opens the forging menu, which pauses the stage until a weapon is picked.
        smith.OnSpecialSkill(Press());
        ForgingSpecialUI menu = Object.FindObjectOfType<ForgingSpecialUI>();
        Assert.NotNull(menu);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("UI", smith.playerInput.currentActionMap.name);
        ForgingUIWeaponOption spearOption = System.Array.Find(menu.GetComponentsInChildren<ForgingUIWeaponOption>(), o => o.weaponID == 1);
        spearOption.OnPointerClick(null);
        Assert.Equal(1f, Time.timeScale);
        KitCraftScene.AnimationEvent(smith, "SpecialSkillAnimationFinished"); // the forge animation ends
        Spear spear = Assert.IsType<Spear>(attack.currentWeapon);
        Assert.Equal("30/30", durability.durabilityText.text);

        // A thrust spends durability.
        attack.OnAttack(Press());
        Frames(1);
        attack.OnAttack(Release());
        attack.FinishAttackAnimation();
        Assert.Single(Object.FindObjectsOfType<SpearThrust>());
        Assert.Equal("20/30", durability.durabilityText.text);

        // With a weapon in hand the special command repairs it (after its 1 s cooldown).
        Frames(70);
        smith.OnSpecialSkill(Press());
        KitCraftScene.AnimationEvent(smith, "SpecialSkillAnimationFinished"); // the repair animation ends
        Assert.Same(spear, attack.currentWeapon);
        Assert.Equal("30/30", durability.durabilityText.text);

        AssertNoScriptExceptions();
        Assert.Equal(1, Assert.IsType<BlacksmithStageStatsManager>(StageStatsManager.instance).spearsForged);
    }

    [Fact]
    public void AlchemistFillsTheConcoctWithThreeMercuriesAndBrewsAHealingBalm()
    {
        StageScene stage = KitScene.EnterStage(CharacterClass.Alchemist);
        Alchemist alchemist = Assert.IsType<Alchemist>(stage.Player);
        var skills = alchemist.GetComponent<CharacterSkillManager>();
        alchemist.GetSkill(KitCraftScene.ChemistRefuge());
        ConcoctUI concoct = Object.FindObjectOfType<ConcoctUI>();

        // Each Chemist Refuge adds a mercury to the next reagent holder (5 s cooldown between casts).
        for (int i = 0; i < 3; i++)
        {
            skills.OnSkill1(Press());
            skills.FinishSkillAnimation();
            Frames(310);
        }
        Assert.All(concoct.reagentHolders, h => Assert.Equal(Reagent.Mercury, h.currentReagent));
        Assert.Equal(3, Object.FindObjectsOfType<ChemistRefugeWall>().Length);

        // A full row unlocks the special: mercury, mercury, mercury is the healing balm.
        alchemist.OnSpecialSkill(Press());
        KitCraftScene.AnimationEvent(alchemist, "CheckConcoctEffect");
        KitCraftScene.AnimationEvent(alchemist, "ApplyConcoctEffect");
        KitCraftScene.AnimationEvent(alchemist, "ConcoctAnimationFinished");

        AssertNoScriptExceptions();
        Assert.True(alchemist.Playing("ConcoctSuccess"));
        Assert.All(concoct.reagentHolders, h => Assert.Equal(Reagent.None, h.currentReagent));
        Assert.NotNull(alchemist.GetComponent<CharacterStatusEffectManager>().GetApplyedStatusEffect("HealingBalm"));
        var stats = Assert.IsType<AlchemistStageStatsManager>(StageStatsManager.instance);
        Assert.Equal((1, 0), (stats.successfulConcoctions, stats.failedConcoctions));
    }
}
