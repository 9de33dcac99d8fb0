// The Sculptor's kit as shipped: his special (the angel statue of Deity Resemblance), the statue and idol
// skills his level-ups offer from his pool, and the chisel carving what he placed.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static HeroScene;

public class KitSculptorTests : GameTest
{
    static bool PlacesAStatue(CharacterSkill s) => s is BearClaw || s is DragonMaw || s is EmpressOfTheSkies || s is MoonAllure || s is NatureEmbrace || s is SelfPortrait;
    static bool PlacesAnIdol(CharacterSkill s) => s is ProtectionIdol || s is BraveryIdol || s is CollectionIdol || s is DestructionIdol;

    /// <summary>
    /// Levels the hero up once and takes the first offer (offers come from his pool) that is wanted, else one that
    /// takes no active slot.
    /// </summary>
    static CharacterSkill LevelUpAndTake(StageScene stage, LevelUpUIManager panel, Func<CharacterSkill, bool> wanted)
    {
        Character hero = stage.Player;
        hero.IncreaseExperience(0, true); // one level's worth
        Frames(2);
        FinishLevelUpClip(hero);
        Frames(1);
        panel.FinishShowing();
        int offer = panel.chosenSkillsHolders.FindIndex(h => wanted(h.GetSkillInfo()));
        if (offer < 0) offer = panel.chosenSkillsHolders.FindIndex(h => h.GetSkillInfo().skillType != SkillType.Active);
        CharacterSkill skill = panel.chosenSkillsHolders[offer].GetSkillInfo();
        panel.SelectSkill(offer);
        hero.OnSelectUI(Press());
        panel.FinishHiding();
        Frames(2);
        return skill;
    }

    /// <summary>Holds the attack at a point until the chisel has thrust the given number of times (0.8 s apart).</summary>
    static void ThrustChiselAt(StageScene stage, Vector3 point, int thrusts)
    {
        var attack = stage.Part<CharacterAttack>();
        PointMouseAt(point);
        attack.OnAttack(Press());
        Frames(1 + (thrusts - 1) * 50);
        attack.OnAttack(Release());
        Frames(2);
    }

    [Fact]
    public void TheSpecialPlacesAngelsUntilItsUsesRunOutAndTheChiselCarvesOneUntilItVanishesAndGivesItsUseBack()
    {
        StageScene stage = EnterRunFromSelection(CharacterClass.Sculptor, spawnInterval: 1000f);
        Character hero = stage.Player;
        var skills = stage.Part<CharacterSkillManager>();
        hero.currentStats.critChance = 0f;
        Vector3 spot = hero.transform.position + new Vector3(1f, 0f, 0f);
        PointMouseAt(spot);

        // Two uses: two angels, then the special waits (its cooldown is the angels' lifetime, not the clock).
        hero.OnSpecialSkill(Press());
        skills.FinishSkillAnimation();
        Vector3 start = hero.transform.position;
        hero.transform.position = start + new Vector3(0f, 6f, 0f); // the second angel, away from the first
        PointMouseAt(hero.transform.position + new Vector3(1f, 0f, 0f));
        hero.OnSpecialSkill(Press());
        skills.FinishSkillAnimation();
        hero.transform.position = start;
        Frames(10 * 60);
        hero.OnSpecialSkill(Press());
        DeityStatue[] angels = UnityEngine.Object.FindObjectsOfType<DeityStatue>();
        Assert.Equal(2, angels.Length);
        DeityStatue angel = angels.OrderBy(a => Vector3.Distance(a.transform.position, start)).First();
        Assert.True(skills.GetSpecialSkill().IsInCooldown());
        skills.FinishSkillAnimation();

        // Three chisel thrusts carve the angel (one sculpt impact each); its attack ends and it vanishes.
        ThrustChiselAt(stage, angel.transform.position, 3);
        var stats = (SculptorStageStatsManager)StageStatsManager.instance;
        Assert.Equal((2, 2, 1, 1), (stats.statuesPlaced, stats.woodStatuesPlaced, stats.statuesCarved, stats.woodStatuesCarved));
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<SculptImpact>().Length);
        KitCraftScene.AnimationEvent(angel, "AttackFinished");
        Frames(1);
        Assert.True(angel.animator.GetCurrentAnimatorStateInfo(0).IsName("Vanish"));
        KitCraftScene.AnimationEvent(angel, "VanishFinished");
        Frames(1);

        Assert.False(skills.GetSpecialSkill().IsInCooldown());
        hero.OnSpecialSkill(Press());
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<DeityStatue>().Length);
        Assert.Equal(3, stats.statuesPlaced);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void AStatueAndAnIdolTakenAtLevelUpArePlacedAndTheChiselSculptsTheStatue()
    {
        StageScene stage = EnterRunFromSelection(CharacterClass.Sculptor, spawnInterval: 1000f);
        LevelUpUIManager panel = BuildLevelUpPanel(stage.ui);
        StageSystemsScene.GivePassiveSkillRow(stage.ui);
        Character hero = stage.Player;
        var skills = stage.Part<CharacterSkillManager>();
        hero.currentStats.critChance = 0f;

        CharacterSkill statueSkill = null, idolSkill = null;
        for (int levelUps = 0; statueSkill == null || idolSkill == null; levelUps++)
        {
            Assert.True(levelUps < 10, "no statue or idol skill offered");
            CharacterSkill taken = LevelUpAndTake(stage, panel, s => (statueSkill == null && PlacesAStatue(s)) || (idolSkill == null && PlacesAnIdol(s)));
            if (PlacesAStatue(taken)) statueSkill = taken;
            if (PlacesAnIdol(taken)) idolSkill = taken;
        }
        var slots = skills.GetActiveSkills();
        Action<UnityEngine.InputSystem.InputAction.CallbackContext>[] skillKeys = { skills.OnSkill1, skills.OnSkill2, skills.OnSkill3, skills.OnSkill4, skills.OnSkill5 };

        Vector3 spot = hero.transform.position + new Vector3(1f, 0f, 0f);
        PointMouseAt(spot);
        skillKeys[slots.FindIndex(s => s != null && s.skillID == statueSkill.skillID)](Press());
        skills.FinishSkillAnimation();
        skillKeys[slots.FindIndex(s => s != null && s.skillID == idolSkill.skillID)](Press());
        skills.FinishSkillAnimation();
        var stats = (SculptorStageStatsManager)StageStatsManager.instance;
        Assert.Equal((1, 1), (stats.statuesPlaced, stats.idolsPlaced));
        SculptorStatue statue = UnityEngine.Object.FindObjectOfType<SculptorStatue>();
        Assert.NotNull(statue);

        ThrustChiselAt(stage, statue.transform.position, 1);
        SculptImpact impact = Assert.Single(UnityEngine.Object.FindObjectsOfType<SculptImpact>());
        Assert.Same(statue.transform, impact.transform.parent);
        Assert.Equal(40, impact.skillDamageColliderLevel1.damage); // four times the chisel's 10
        AssertNoScriptExceptions();
    }

    [Fact]
    public void AChiselThrustHitsTheEnemyInFrontOnceAndEndsWithItsClip()
    {
        StageScene stage = EnterRunFromSelection(CharacterClass.Sculptor, spawnInterval: 1000f);
        Vector3 spot = stage.Player.transform.position + new Vector3(1.2f, 0f, 0f);
        Enemy enemy = stage.SpawnEnemy(spot);
        ThrustChiselAt(stage, spot, 1);
        Assert.Equal(90, Health(enemy)); // the chisel's 10

        // The thrust's clip sends its last event; an enemy then moved into the thrust's spot takes no hit.
        KitCraftScene.AnimationEvent(Assert.Single(UnityEngine.Object.FindObjectsOfType<ChiselSwipe>()), "DestroyObject");
        Frames(1);
        Enemy next = stage.SpawnEnemy(spot);
        Frames(30);
        Assert.Equal(100, Health(next));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void WoodMasteryTakenFromThePoolStrengthensTheSpecialAndTheWoodStatueSkills()
    {
        StageScene stage = EnterRunFromSelection(CharacterClass.Sculptor, spawnInterval: 1000f);
        var skills = stage.Part<CharacterSkillManager>();
        StageSystemsScene.GivePassiveSkillRow(stage.ui);
        // Two offers taken (copies of the pool's skills, as level-ups offer them): the bear, then Wood Mastery, which
        // finds the special by its class (the angel skill) and the bear by its ID: 10% more damage each.
        skills.AddNewSkill(UnityEngine.Object.Instantiate(skills.characterSkills.Find(s => s is BearClaw)));
        skills.AddNewSkill(UnityEngine.Object.Instantiate(skills.characterSkills.Find(s => s is WoodMastery)));

        AssertNoScriptExceptions();
        Assert.Equal(11, skills.GetSpecialSkill().skillDamage);
        Assert.Equal(11, skills.GetActiveSkills()[0].skillDamage);
    }
}
