// The Alchemist's kit as shipped: an Alchemist run entered as the game does (the hero spawned from
// Characters/Alchemist, his weapon, special and skill pool from CharacterData/Alchemist), his vial thrown at an
// enemy, skills taken at level-up from his pool filling the concoct's holders, the concoct, and the reactions
// between his own skills.
using System.Linq;
using UnityEngine;
using Xunit;
using static HeroScene;

public class KitAlchemistTests : GameTest
{
    static StageScene EnterAsAlchemist()
    {
        StageScene stage = EnterRunFromSelection(CharacterClass.Alchemist);
        stage.Player.currentStats.critChance = 0f;
        return stage;
    }

    /// <summary>The level-up window and the HUD's passive-skill row (with its level label) that a learned passive clones.</summary>
    static LevelUpUIManager LevelUpPanel(StageScene stage)
    {
        StageSystemsScene.GivePassiveSkillRow(stage.ui);
        stage.ui.passiveSkillsUIManager.levelLocalizedLabel = new UnityEngine.Localization.LocalizedString("Gameplay", "Level");
        return BuildLevelUpPanel(stage.ui);
    }

    /// <summary>
    /// Levels the hero up until each named skill has been offered and taken from the level-up window; at a level
    /// that offers none of them he takes another offer.
    /// </summary>
    static void TakeAtLevelUps(StageScene stage, LevelUpUIManager panel, params string[] skillNames)
    {
        Character hero = stage.Player;
        var wanted = new System.Collections.Generic.List<string>(skillNames);
        for (int level = 0; level < 30 && wanted.Count > 0; level++)
        {
            hero.IncreaseExperience(0, true); // an experience gem that gives a level
            EngineLoop.Step(1f / 60f);
            FinishLevelUpClip(hero);
            EngineLoop.Step(1f / 60f);
            panel.FinishShowing();
            LevelUpChosenSkillUIHolder offer = panel.chosenSkillsHolders.FirstOrDefault(h => wanted.Contains(h.GetSkillInfo().skillName))
                ?? panel.chosenSkillsHolders.First(h => !skillNames.Contains(h.GetSkillInfo().skillName));
            wanted.Remove(offer.GetSkillInfo().skillName);
            offer.SelectSkill();
            hero.OnSelectUI(Press());
            panel.FinishHiding();
            EngineLoop.Step(1f / 60f);
            EngineLoop.Step(1f / 60f);
        }
        Assert.Empty(wanted);
    }

    /// <summary>The key of an active skill slot (1 to 5), as PlayerInput calls it.</summary>
    static void PressSkill(CharacterSkillManager skills, int slot)
    {
        System.Action<UnityEngine.InputSystem.InputAction.CallbackContext>[] keys = { skills.OnSkill1, skills.OnSkill2, skills.OnSkill3, skills.OnSkill4, skills.OnSkill5 };
        keys[slot](Press());
    }

    [Fact]
    public void TheVialThrownAtTheCursorBurstsOnTheEnemy()
    {
        StageScene stage = EnterAsAlchemist();
        Character hero = stage.Player;
        var attack = stage.Part<CharacterAttack>();
        Enemy enemy = stage.SpawnEnemy(hero.transform.position + new Vector3(2f, 0f, 0f));
        PointMouseAt(enemy.transform.position);
        Frames(1);

        attack.OnAttack(Press());
        Frames(1);
        attack.OnAttack(Release());
        Assert.Single(Object.FindObjectsOfType<VialProjectile>());
        Frames(40); // the vial flies 0.5 s, then bursts where it lands

        AssertNoScriptExceptions();
        Assert.Empty(Object.FindObjectsOfType<VialProjectile>());
        Assert.Single(Object.FindObjectsOfType<VialExplosionCollider>());
        Assert.Equal(90, Health(enemy));
    }

    [Fact]
    public void SkillsTakenAtLevelUpFillTheConcoctThatMixesThemAndReactOnTheEnemy()
    {
        StageScene stage = EnterAsAlchemist();
        Alchemist alchemist = Assert.IsType<Alchemist>(stage.Player);
        LevelUpUIManager panel = LevelUpPanel(stage);
        TakeAtLevelUps(stage, panel, "Noxious Miasma", "Incendiary Compound", "Malady Intensifier");
        var skills = stage.Part<CharacterSkillManager>();
        int miasma = skills.GetActiveSkills().FindIndex(s => s != null && s.skillName == "Noxious Miasma");
        int fire = skills.GetActiveSkills().FindIndex(s => s != null && s.skillName == "Incendiary Compound");
        ConcoctUI concoct = Object.FindObjectOfType<ConcoctUI>();
        Enemy enemy = stage.SpawnEnemy(alchemist.transform.position + new Vector3(2f, 0f, 0f), 1000);
        PointMouseAt(enemy.transform.position);
        Frames(1);

        // The miasma flask leaves a poison cloud on the enemy, and its mercury goes in the first holder.
        PressSkill(skills, miasma);
        skills.FinishSkillAnimation();
        Frames(40);
        Assert.True(enemy.IsAffectedByStatusEffect("Poison"));

        // The incendiary flask lands in the cloud: fire meets poison and the burning area explodes, burning and
        // poisoning the enemy, whose burn and poison (with Malady Intensifier) ignite it.
        PressSkill(skills, fire);
        skills.FinishSkillAnimation();
        Frames(40);
        var stats = Assert.IsType<AlchemistStageStatsManager>(StageStatsManager.instance);
        Assert.Equal(1, stats.reactionsCaused);
        Assert.Single(Object.FindObjectsOfType<BurstAttack>());
        Assert.True(enemy.IsAffectedByStatusEffect("Burn"));
        Assert.True(enemy.IsAffectedByStatusEffect("Ignite"));

        // Another miasma after its cooldown: mercury, sulfur, mercury is the energetic water.
        Frames(300);
        PressSkill(skills, miasma);
        skills.FinishSkillAnimation();
        Assert.Equal(new[] { Reagent.Mercury, Reagent.Sulfur, Reagent.Mercury }, concoct.reagentHolders.Select(h => h.currentReagent));
        alchemist.OnSpecialSkill(Press());
        alchemist.SendMessage("CheckConcoctEffect");
        alchemist.SendMessage("ApplyConcoctEffect");
        alchemist.SendMessage("ConcoctAnimationFinished");

        AssertNoScriptExceptions();
        Assert.True(alchemist.Playing("ConcoctSuccess"));
        Assert.All(concoct.reagentHolders, h => Assert.Equal(Reagent.None, h.currentReagent));
        Assert.NotNull(alchemist.GetComponent<CharacterStatusEffectManager>().GetApplyedStatusEffect("MovementSpeed"));
    }

    [Fact]
    public void AlchemistBeltGivesTheIncendiaryCompoundTwoThrowsBeforeItsCooldown()
    {
        StageScene stage = EnterAsAlchemist();
        LevelUpUIManager panel = LevelUpPanel(stage);
        TakeAtLevelUps(stage, panel, "Incendiary Compound", "Alchemist Belt");
        var skills = stage.Part<CharacterSkillManager>();
        int slot = skills.GetActiveSkills().FindIndex(s => s != null && s.skillName == "Incendiary Compound");
        CharacterSkill flasks = skills.GetActiveSkills()[slot];
        Assert.Equal(2, flasks.GetCurrentNumberOfUses());

        PressSkill(skills, slot);
        skills.FinishSkillAnimation();
        Assert.False(flasks.IsInCooldown());
        PressSkill(skills, slot);
        skills.FinishSkillAnimation();

        AssertNoScriptExceptions();
        Assert.True(flasks.IsInCooldown());
        Assert.Equal(2, Object.FindObjectsOfType<IncendiaryCompoundFlask>().Length);
        Assert.Equal(2, flasks.GetCurrentNumberOfUses());
    }

    [Fact]
    public void ForbiddenExperimentStrengthensEverySkillBlocksAHeartAndAddsCinnabar()
    {
        StageScene stage = EnterAsAlchemist();
        Alchemist alchemist = Assert.IsType<Alchemist>(stage.Player);
        TakeAtLevelUps(stage, LevelUpPanel(stage), "Forbidden Experiment");
        var skills = stage.Part<CharacterSkillManager>();
        int slot = skills.GetActiveSkills().FindIndex(s => s != null && s.skillName == "Forbidden Experiment");
        int health = alchemist.GetComponent<CharacterHealthManager>().GetCurrentHealth();

        // The skill-damage bonus reaches the special and the dodge too, each shown on its own indicator.
        PressSkill(skills, slot);
        skills.FinishSkillAnimation();

        AssertNoScriptExceptions();
        Assert.True(alchemist.Playing("ForbiddenExperiment"));
        Assert.Equal(16, skills.GetSpecialSkill().skillDamage); // 15 + 10 %
        Assert.Equal(16, stage.ui.specialAttackIndicator.skillDamage);
        Assert.True(skills.GetActiveSkills()[slot].IsInCooldown());
        Assert.Equal(Reagent.Cinnabar, Object.FindObjectOfType<ConcoctUI>().reagentHolders[0].currentReagent);
        Assert.Equal(1, Assert.IsType<AlchemistStageStatsManager>(StageStatsManager.instance).forbiddenExperimentsAmount);
        // One of his hearts is blocked: a heal cannot fill it again.
        var hearts = alchemist.GetComponent<CharacterHealthManager>();
        Assert.Equal(health - 1, hearts.GetCurrentHealth());
        alchemist.HealCharacter(1);
        Assert.Equal(health - 1, hearts.GetCurrentHealth());
    }

    [Fact]
    public void TheDarkFlowerWithNobodyInReachAttacksOnceAnEnemyComes()
    {
        StageScene stage = EnterAsAlchemist();
        Character hero = stage.Player;
        TakeAtLevelUps(stage, LevelUpPanel(stage), "Botanic Marvel", "Sapping Manus");
        var skills = stage.Part<CharacterSkillManager>();
        int seedSlot = skills.GetActiveSkills().FindIndex(s => s != null && s.skillName == "Botanic Marvel");
        int manusSlot = skills.GetActiveSkills().FindIndex(s => s != null && s.skillName == "Sapping Manus");
        Vector3 spot = hero.transform.position + new Vector3(2f, 0f, 0f);
        PointMouseAt(spot);
        Frames(1);

        // The seed lands at the spot, then the dark summon lands on it: the seed grows into the dark flower.
        PressSkill(skills, seedSlot);
        skills.FinishSkillAnimation();
        Frames(40);
        PressSkill(skills, manusSlot);
        skills.FinishSkillAnimation();
        Frames(40);
        BotanicMarvelSeed flower = Object.FindObjectOfType<BotanicMarvelSeed>();
        Assert.True(flower.animator.GetCurrentAnimatorStateInfo(0).IsName("DarkFlowerStart"));
        Vector3 landed = flower.transform.position;
        KitCraftScene.AnimationEvent(flower, "GrowingAnimationFinished");
        Frames(2); // its first attack finds nobody in reach

        stage.SpawnEnemy(spot + new Vector3(1f, 0f, 0f));
        Frames(90); // its 1 s delay

        AssertNoScriptExceptions();
        Assert.True(flower.animator.GetCurrentAnimatorStateInfo(0).IsName("DarkFlowerAttack"));
        Assert.True(flower.transform.position.x > landed.x); // it jumped onto the enemy, who walks in from beyond it
    }
}
