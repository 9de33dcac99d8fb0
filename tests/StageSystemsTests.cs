using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static StageSystemsScene;

/// <summary>What the village's systems do inside a run: plated recipes, shelved elixirs, displayed statues and the
/// buildings' permanent buffs, all read from the save when a stage starts; and the merchant roll at the run's end.</summary>
public class StageSystemsTests : GameTest
{
    static SaveStateManager Save => SaveStateManager.instance;

    [Fact]
    public void PlatedRecipesFromTheSaveReachTheRunAndTheHerosWeapon()
    {
        var welington = Recipe<BloodlustWelington>();
        var trout = Recipe<MintyTrout>();   // cooked but not plated

        StageScene stage = EnterStage(() => PlateRecipes(null, welington));

        // The empty plate is skipped; only the plated recipe is in the run, as the run's own copy.
        FoodRecipe plated = Assert.Single(FoodSystemManager.instance.currentFoodRecipes);
        Assert.IsType<BloodlustWelington>(plated);
        Assert.NotSame(welington, plated);
        // Its effect is on the hero's weapon from the start: attacks may make enemies bleed.
        Weapon weapon = stage.Player.GetCurrentWeapon();
        StatusEffect bleed = Assert.Single(weapon.afterDamageStatusEffects);
        Assert.Equal("Bleeding", bleed.effectName);
        Assert.NotSame(welington.bleedingDebuff, bleed);
        Assert.Equal(weapon.isRangedWeapon ? welington.bleedChance / 2 : welington.bleedChance, weapon.chancesToApplyStatusAfterDamage[0]);
        AssertNoScriptExceptions();
    }

    [Fact] // a React* hook
    public void APlatedRecipeReactsWhenTheHeroIsHurt()
    {
        var salad = Recipe<MushroomSalad>();
        StageScene stage = EnterStage(() => PlateRecipes(salad));
        float block = stage.Player.currentStats.blockChance;

        stage.Player.DoDamageToCharacter(1, stage.Player.transform.position + Vector3.left);

        Assert.Equal(block + salad.mushroomSaladBuff.effectStrength, stage.Player.currentStats.blockChance, 4);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void AShelvedElixirJoinsTheLevelUpPoolAndWorksOnceLearned()
    {
        Elixir elixir = ElixirWith<PatientBastion>();
        PatientBastion bastion = elixir.elixirSkills.OfType<PatientBastion>().Single();

        StageScene stage = EnterStage(() => ShelveElixirs(elixir), waveEnemies: 1);
        Assert.Equal(new[] { elixir }, ElixirSystemManager.instance.currentElixirs);
        CharacterSkill offered = Assert.Single(stage.Player.GetComponent<CharacterSkillManager>().characterSkills, s => s.skillID == bastion.skillID);
        Assert.NotSame(bastion, offered);

        // Chosen at a level-up, it works while the hero stands still: after a second, a weapon damage buff.
        GivePassiveSkillRow(stage.ui);
        int damage = stage.Player.GetCurrentWeapon().weaponDamage;
        stage.Player.GetSkill(offered);
        Frames(70);
        Assert.True(stage.Player.GetCurrentWeapon().weaponDamage > damage);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void ACumulusThunderHeldUntilFullyChargedThenReleasedStrikesTheSuperBolt()
    {
        Elixir elixir = ElixirWith<CumulusThunder>();
        int id = elixir.elixirSkills.OfType<CumulusThunder>().Single().skillID;
        StageScene stage = EnterStage(() => ShelveElixirs(elixir), waveEnemies: 1);
        var skills = stage.Player.GetComponent<CharacterSkillManager>();
        stage.Player.GetSkill(Object.Instantiate(skills.characterSkills.Single(s => s.skillID == id)));
        Assert.Equal(0, skills.GetActiveSkills().FindIndex(s => s != null && s.skillID == id));

        // Held past its one-second charge, then let go: a super bolt, 1.5 times the damage 10.
        skills.OnSkill1(HeroScene.Press());
        Frames(70);
        Assert.Null(Object.FindObjectOfType<WeaverLightningBolt>());
        skills.OnSkill1(HeroScene.Release());
        WeaverLightningBolt bolt = Object.FindObjectOfType<WeaverLightningBolt>();
        Assert.Equal(15, bolt.skillDamageCollider.damage);
        Assert.True(bolt.animator.GetCurrentAnimatorStateInfo(0).IsName("SuperLightning"));
        AssertNoScriptExceptions();
    }

    [Fact] // wave blessing
    public void DisplayedStatuesFromTheSaveSpeedUpTheWaves()
    {
        var idol = Statue<IdolOfSpeedBlessingStatue>();   // the relaxation statue is sculpted, not displayed

        StageScene stage = EnterStage(() => DisplayStatues(null, idol));

        Assert.Equal(new BlessingStatue[] { idol }, BlessingSystemManager.instance.currentStatues);
        Assert.Equal(0.5f, stage.waves.waves[0].timeBetweenSpawns, 4);
        AssertNoScriptExceptions();
    }

    [Fact] // ReactToStageEnd and the merchant roll when a run is lost after the first 30 s
    public void ARunLostAfterHalfAMinuteCountsForTheStatuesAndTheCommerceStatueBringsTheMerchant()
    {
        var rain = Statue<MakeItRainStatue>();
        var allure = Statue<AllureOfCommerceBlessingStatue>();
        StageScene stage = EnterStage(() =>
        {
            DisplayStatues(rain, allure);
            Save.SaveUnlockedMerchant(MerchantType.Merchant);
            Save.SaveMerchantChance(1f - allure.merchantsChanceIncrease);   // the blessing makes the visit certain
        });
        var info = ScriptableObject.CreateInstance<MerchantInfo>();
        info.merchantType = MerchantType.Merchant;
        info.encounterChance = 1f;
        GameplayManager.instance.merchantsInfo.Add(info);
        stage.waves.enabled = false;   // no enemies: only time passes

        Frames(100, 0.31f);
        stage.Player.DoDamageToCharacter(999, stage.Player.transform.position + Vector3.left);
        Frames(80);

        Assert.True(stage.manager.IsCharacterDead());
        Assert.Equal(1, typeof(MakeItRainStatue).GetField("currentRuns", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rain));
        Assert.True(GameplayManager.instance.IsMerchantVisiting());
        Assert.Equal(MerchantType.Merchant, GameplayManager.instance.GetVisitingMerchantType());
        AssertNoScriptExceptions();
    }

    [Fact] // stage-buff chance blessing on the area map
    public void TheCoinLoverStatueTurnsTheMapsRolledBuffIntoGold()
    {
        var coinLover = Statue<CoinLoverBlessingStatue>();
        StartingScreenScene.BuildPersistentManagers();
        DisplayStatues(coinLover);
        // A save where a completed stage always rolls a buff, but neither kind has any weight of its own.
        object state = typeof(SaveStateManager).GetField("saveState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Save);
        state.GetType().GetField("stageBuffChance").SetValue(state, 2f);
        state.GetType().GetField("goldStageBuffChance").SetValue(state, 0f);
        state.GetType().GetField("materialStageBuffChance").SetValue(state, 0f);
        Save.SaveStageState(MapScene.AreaIndex, 0, StageState.Completed);
        Save.SaveStageState(MapScene.AreaIndex, 1, StageState.Revealed);
        GameplayManager.instance.SetChosenArea(MapScene.AreaName, MapScene.AreaIndex);

        MapScene.Map map = MapScene.BuildMap(StageBuff.Material, StageBuff.Gold);
        Frames(2);

        Assert.Equal(StageBuff.Gold, map.stages[0].currentBuff);
        AssertNoScriptExceptions();
    }

    [Fact] // StatBuffSimulator (permanent buffs from SSM)
    public void PermanentBuildingBuffsShapeTheHeroAndFillTheSimulatorAtStageStart()
    {
        StageScene plain = EnterStage();
        int health = plain.Player.GetMaxHealth();
        float speed = plain.Player.currentStats.movingSpeed;
        float crit = plain.Player.currentStats.critChance;
        int damage = plain.Player.GetCurrentWeapon().weaponDamage;
        EngineLoop.Reset();

        StageScene stage = EnterStage(() =>
        {
            Save.SaveStatBuffInfo(StatName.MaxHealth, 2f);
            Save.SaveStatBuffInfo(StatName.MovementSpeed, 0.5f);
            Save.SaveStatBuffInfo(StatName.CriticalChance, 0.1f);
            Save.SaveStatBuffInfo(StatName.WeaponDamage, 1f);
        });

        Assert.Equal(health + 2, stage.Player.GetMaxHealth());
        Assert.Equal(speed * 1.5f, stage.Player.currentStats.movingSpeed, 4);
        Assert.Equal(crit + 0.1f, stage.Player.currentStats.critChance, 4);
        Assert.Equal(damage * 2, stage.Player.GetCurrentWeapon().weaponDamage);
        StatBuffSimulator simulator = GameplayManager.instance.GetComponent<StatBuffSimulator>();
        Assert.Equal(2, simulator.maxHealthIncrease);
        Assert.Equal(0.5f, simulator.movementSpeedIncrease);
        Assert.Equal(0.1f, simulator.critChanceIncrease);
        Assert.Equal(1f, simulator.weaponDamageIncrease);
        AssertNoScriptExceptions();
    }
}
