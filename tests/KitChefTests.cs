// The Chef's kit, in a run entered as the game does (the hero spawned from Resources): his knife chops,
// skills from his shipped pool are taken at level-up and from a skill chest and, once cast, prepare enemies, and
// Serve strikes with the stacks they gave.
using System.Linq;
using UnityEngine;
using Xunit;
using static HeroScene;

public class KitChefTests : GameTest
{
    const int SrirachaMeteorID = 13, CakeFiestaID = 3, MiseEnPlaceID = 15;

    [Fact]
    public void TheChefsKnifeAndSkillsPrepareEnemiesAndServeStrikesWithTheirStacks()
    {
        StartingScreenScene.BuildPersistentManagers();
        SaveStateManager.instance.UnlockRerollSystem();
        SaveStateManager.instance.SaveStatBuffInfo(StatName.RerollCount, 20);
        StageScene stage = EnterRunFromSelection(CharacterClass.Chef);
        Chef chef = Assert.IsType<Chef>(stage.Player);
        chef.currentStats.critChance = 0f;
        LevelUpUIManager panel = BuildLevelUpPanel(stage.ui);
        var skills = stage.Part<CharacterSkillManager>();

        // Two skills from his pool at level-up: the sriracha meteor (spiced, roasted) and the cake fiesta (candied, frosted).
        Assert.IsType<SrirachaMeteor>(KitChefScene.TakeAtLevelUp(stage, panel, SrirachaMeteorID));
        Assert.IsType<CakeFiesta>(KitChefScene.TakeAtLevelUp(stage, panel, CakeFiestaID));
        Assert.Equal(SrirachaMeteorID, stage.ui.skillIndicators[0].GetSkillID());
        Assert.Equal(CakeFiestaID, stage.ui.skillIndicators[1].GetSkillID());

        // A skill chest levels up one of the two (which then acts at level 2 below).
        ChestUIManager window = stage.ChestWindow();
        Chest chest = StageBranchScene.SkillChest(chef.transform.position + new Vector3(-2f, 0f, 0f), 0);
        StageScene.WalkTo(chef, chest.transform.position);
        Assert.True(window.gameObject.activeSelf);
        Assert.Equal(new[] { 1, 2 }, new[] { SrirachaMeteorID, CakeFiestaID }.Select(id => skills.GetSkillByID(id).GetCurrentLevel()).OrderBy(l => l));
        window.FinishShowing();
        chef.OnSelectUI(Press());
        window.FinishHiding();
        Assert.Equal(1f, Time.timeScale);

        Maligoo[] pack = KitChefScene.Pack(stage, 10, chef.transform.position + new Vector3(1.2f, 0f, 0f), 1000);
        Assert.Equal(10, pack.Length);
        PointMouseAt(pack[0].transform.position);

        // The knife's swipe cuts the whole pack and chops it.
        stage.Part<CharacterAttack>().OnAttack(Press());
        Frames(2);
        Assert.All(pack, e => Assert.Equal(990, Health(e)));
        Assert.All(pack, e => Assert.True(e.GetComponent<EnemyStatusEffectManager>().IsAffectedByStatusEffect("Chopped")));

        // The meteor bursts on the pack: chopped, spiced and roasted, each enemy is a savoury preparation.
        skills.OnSkill1(Press());
        Frames(5);
        Assert.Equal(10, ServeCheckManager.instance.GetAmountOfStacks());
        Assert.True(ServeCheckManager.instance.IsSavouryServe());

        // The cake flies through the pack: candied and frosted, each enemy is a sweet preparation too.
        skills.OnSkill2(Press());
        Frames(40);
        Assert.Equal(20, ServeCheckManager.instance.GetAmountOfStacks());
        Assert.Equal(20, Assert.IsType<ChefStageStatsManager>(StageStatsManager.instance).bistroStacksCollected);

        // Serve, unlocked by the twenty stacks: the strike lands when its animation ends (20 stacks: one times its damage).
        int[] before = pack.Select(Health).ToArray();
        chef.OnSpecialSkill(Press());
        Assert.True(chef.Playing("ServeSuccess"));
        Assert.Equal(0, ServeCheckManager.instance.GetAmountOfStacks());
        BossScene.AnimationEvent(chef, "ServeAnimationFinished");
        Assert.True(chef.serveParticle.activeSelf);
        int serveDamage = skills.GetSpecialSkill().skillDamage;
        Assert.All(pack.Zip(before), p => Assert.Equal(p.Second - serveDamage, Health(p.First)));

        AssertNoScriptExceptions();
    }

    [Fact]
    public void MiseEnPlaceTakenAtLevelUpCutsServesCooldownOnTheSpecialIndicatorAndTheWindowCloses()
    {
        StageScene stage = EnterRunFromSelection(CharacterClass.Chef);
        LevelUpUIManager panel = BuildLevelUpPanel(stage.ui);
        StageSystemsScene.GivePassiveSkillRow(stage.ui);
        CharacterSkill serve = stage.Part<CharacterSkillManager>().GetSpecialSkill();

        Assert.IsType<MiseEnPlace>(KitChefScene.TakeAtLevelUp(stage, panel, MiseEnPlaceID));

        // The skill-cooldown stat (+10%) and the passive's own 10% cut both reach Serve: 8 s, 7.2 s, 6.48 s.
        AssertNoScriptExceptions();
        Assert.Equal(6.48f, serve.skillCooldown, 3);
        Assert.Equal(7.2f, stage.ui.specialAttackIndicator.skillCooldown, 3);
        Assert.False(stage.Part<CharacterStatus>().isLevelingUp);
        Assert.Equal(1f, Time.timeScale);
    }
}
