// The Blacksmith's kit as shipped (CharacterData/Blacksmith, CharacterObjects/Blacksmith): a
// run started from character selection, weapons forged from the special command's menu that hit enemies (tagged
// "Enemy" as the game's enemy prefabs are) and wear out, and skills offered at level-up from his shipped pool.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static HeroScene;

public class KitBlacksmithTests : GameTest
{
    /// <summary>His run, started from the selection screen (HeroScene.EnterRunFromSelection); <paramref name="save"/> adds what earlier visits left in the save.</summary>
    static StageScene EnterRun(System.Action save = null) => EnterRunFromSelection(CharacterClass.Blacksmith, save);

    /// <summary>The special command with a free hand: the forging menu opens, the weapon is picked, the forge animation ends.</summary>
    static void Forge(Blacksmith smith, ForgeableWeaponType type)
    {
        smith.OnSpecialSkill(Press());
        ForgingSpecialUI menu = Object.FindObjectOfType<ForgingSpecialUI>();
        menu.GetComponentsInChildren<ForgingUIWeaponOption>().Single(o => o.weaponID == (int)type).OnPointerClick(null);
        KitCraftScene.AnimationEvent(smith, "SpecialSkillAnimationFinished");
    }

    /// <summary>
    /// One swing at the pointer, played out to the end of its animation (the hero's and the swipe's, whose last
    /// animation event removes it), then the weapon's cooldown.
    /// </summary>
    static void Swing(BlacksmithCharacterAttack attack)
    {
        attack.OnAttack(Press());
        Frames(1);
        attack.OnAttack(Release());
        attack.FinishAttackAnimation();
        foreach (ClaymoreSwipe swipe in Object.FindObjectsOfType<ClaymoreSwipe>()) KitCraftScene.AnimationEvent(swipe, "DestroyObject");
        foreach (DualAxesSwipe swipe in Object.FindObjectsOfType<DualAxesSwipe>()) KitCraftScene.AnimationEvent(swipe, "SwipeAnimationFinished");
        Frames(100);
    }

    [Fact]
    public void HeForgesAClaymoreThatHitsUntilItBreaksThenDualAxesThatHitToo()
    {
        StageScene stage = EnterRun();
        Blacksmith smith = (Blacksmith)stage.Player;
        var attack = stage.Part<BlacksmithCharacterAttack>();
        StageScene.WalkTo(smith, Vector3.zero);
        Enemy enemy = stage.SpawnEnemy(new Vector3(1f, 0f, 0f), health: 200);
        PointMouseAt(enemy.transform.position);

        Forge(smith, ForgeableWeaponType.Claymore);
        Assert.IsType<Claymore>(attack.currentWeapon);
        WeaponDurabilityUI durability = Object.FindObjectOfType<WeaponDurabilityUI>();
        Assert.Equal("30/30", durability.durabilityText.text);
        Swing(attack);
        Assert.Equal(175, Health(enemy)); // the claymore's 25
        Assert.Equal("20/30", durability.durabilityText.text);
        Swing(attack); // the hit knocked the enemy away: these swings cut the air
        Swing(attack); // 10 durability a swing: the third spends the last and the claymore breaks
        Assert.Null(attack.currentWeapon);
        Assert.Single(Object.FindObjectsOfType<WeaponBreakEffect>());
        Assert.Equal(1, ((BlacksmithStageStatsManager)StageStatsManager.instance).weaponsBroken);

        // Empty-handed, the special command forges again: dual axes this time, for the next enemy.
        Enemy next = stage.SpawnEnemy(new Vector3(1f, 0f, 0f));
        PointMouseAt(next.transform.position);
        Forge(smith, ForgeableWeaponType.DualAxes);
        Assert.IsType<DualAxe>(attack.currentWeapon);
        Swing(attack);
        Assert.Equal(92, Health(next)); // the axes' 8
        var stats = (BlacksmithStageStatsManager)StageStatsManager.instance;
        Assert.Equal((1, 1), (stats.claymoresForged, stats.axesForged));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void WeaponThrowTakenAtLevelUpThrowsTheForgedSpearThroughAnEnemyAndEmptiesHisHand()
    {
        StageScene stage = EnterRun();
        Blacksmith smith = (Blacksmith)stage.Player;
        var attack = stage.Part<BlacksmithCharacterAttack>();
        LevelUpUIManager panel = BuildLevelUpPanel(stage.ui);
        StageSystemsScene.GivePassiveSkillRow(stage.ui);
        CharacterSkill weaponThrow = null;
        for (int level = 0; level < 10 && weaponThrow == null; level++) weaponThrow = LevelUpAndTake(smith, panel, s => s is WeaponThrow);
        Assert.NotNull(weaponThrow);

        StageScene.WalkTo(smith, Vector3.zero);
        Enemy enemy = stage.SpawnEnemy(new Vector3(2f, 0f, 0f));
        PointMouseAt(enemy.transform.position);
        Forge(smith, ForgeableWeaponType.Spear);
        Assert.IsType<Spear>(attack.currentWeapon);

        int slot = stage.ui.skillIndicators.FindIndex(i => i.GetSkillID() == weaponThrow.skillID);
        var skills = stage.Part<CharacterSkillManager>();
        new System.Action<UnityEngine.InputSystem.InputAction.CallbackContext>[] { skills.OnSkill1, skills.OnSkill2, skills.OnSkill3, skills.OnSkill4, skills.OnSkill5 }[slot](Press());
        skills.FinishSkillAnimation();
        Assert.Null(attack.currentWeapon); // thrown, not held
        Frames(90); // it flies for 1 s

        Assert.Equal(85, Health(enemy)); // the spear's 15
        Assert.Single(Object.FindObjectsOfType<WeaponBreakEffect>()); // at level 1 the thrown weapon breaks where it lands
        Assert.Null(Object.FindObjectOfType<WeaponCollectable>());
        AssertNoScriptExceptions();
    }

    [Fact]
    public void MetallicAlloyTakenAtLevelUpGivesTheNextForgedWeaponMoreDurability()
    {
        StageScene stage = EnterRun();
        Blacksmith smith = (Blacksmith)stage.Player;
        LevelUpUIManager panel = BuildLevelUpPanel(stage.ui);
        StageSystemsScene.GivePassiveSkillRow(stage.ui);
        CharacterSkill alloy = null;
        for (int level = 0; level < 10 && alloy == null; level++) alloy = LevelUpAndTake(smith, panel, s => s is MetallicAlloy);
        Assert.NotNull(alloy);

        Forge(smith, ForgeableWeaponType.Spear);
        Assert.Equal(1, smith.GetMetallicAlloyLevel());
        Assert.Equal("55/55", Object.FindObjectOfType<WeaponDurabilityUI>().durabilityText.text); // 30 and the first level's 25
        AssertNoScriptExceptions();
    }

    [Fact]
    public void WeldingBellowsStruckByTheSpearGivesItWindAndEveryThirdThrustRaisesATornado()
    {
        StageScene stage = EnterRun();
        Blacksmith smith = (Blacksmith)stage.Player;
        var attack = stage.Part<BlacksmithCharacterAttack>();
        var skills = stage.Part<CharacterSkillManager>();
        smith.GetSkill(Object.Instantiate(skills.characterSkills.OfType<WeldingBellows>().Single())); // as the level-up choice takes it
        StageScene.WalkTo(smith, Vector3.zero);
        Vector3 ahead = smith.transform.Find("FiringPointHolder/FiringPoint").position + new Vector3(0.5f, 0f, 0f);
        PointMouseAt(ahead);
        Forge(smith, ForgeableWeaponType.Spear);
        skills.OnSkill1(Press()); // the bellows are placed at the firing point, in the thrust's reach
        skills.FinishSkillAnimation();
        BlacksmithFacility bellows = Object.FindObjectOfType<BlacksmithFacility>();
        Assert.NotNull(bellows);

        Swing(attack); // the thrust strikes the bellows: they burst, and the spear takes their wind
        Assert.Equal(ElementalAugmentType.Wind, attack.GetCurrentElementalAugment());
        Assert.Equal(12, Object.FindObjectOfType<BurstAttack>().skillDamageCollider.damage); // the spear's 15 at three quarters, rounded up
        Swing(attack);
        smith.OnSpecialSkill(Press()); // the special command repairs the spear (20 of its 30 spent)
        KitCraftScene.AnimationEvent(smith, "SpecialSkillAnimationFinished");
        Swing(attack);
        Assert.Null(Object.FindObjectOfType<AttackWithDuration>());
        Swing(attack); // the third thrust with wind
        AttackWithDuration tornado = Object.FindObjectOfType<AttackWithDuration>();
        Assert.NotNull(tornado);
        Assert.Equal(15, tornado.skillDamageCollider.damage);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void AWornOutWeaponHeldToAttackSwingsNoMoreWhileItsLastSwingPlaysOut()
    {
        StageScene stage = EnterRun();
        Blacksmith smith = (Blacksmith)stage.Player;
        var attack = stage.Part<BlacksmithCharacterAttack>();
        PointMouseAt(smith.transform.position + new Vector3(5f, 0f, 0f));
        Forge(smith, ForgeableWeaponType.DualAxes);
        Swing(attack);
        Swing(attack); // 20 of its 30 spent

        attack.OnAttack(Press()); // held through the last swing's animation, longer than the axes' 0.5 s cooldown
        Frames(60);
        Assert.Single(Object.FindObjectsOfType<DualAxesSwipe>());
        Assert.Equal(0, smith.GetCurrentWeapon().GetWeaponDurability());
        attack.FinishAttackAnimation();
        attack.OnAttack(Release());
        Assert.Null(attack.currentWeapon);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void SmithingSkillsLearnedAtTheForgeShieldHimWhileForgingAndSpareHisAxes()
    {
        StageScene stage = EnterRun(() =>
        {
            SaveStateManager.instance.UnlockSmithingSystem();
            var learned = new SerializableDictionary<int, int>();
            learned[1] = 1; // Dual Axes Expertise, on the axes
            learned[6] = 1; // Blacksmith Grit, on the anvil (his forging)
            SaveStateManager.instance.SetSmithingSystemSkills(CharacterClass.Blacksmith, learned);
        });
        Blacksmith smith = (Blacksmith)stage.Player;
        var attack = stage.Part<BlacksmithCharacterAttack>();
        var effects = stage.Part<CharacterStatusEffectManager>();
        PointMouseAt(smith.transform.position + new Vector3(5f, 0f, 0f));

        smith.OnSpecialSkill(Press());
        Assert.True(effects.isShielded); // Grit: a shield while he forges
        Object.FindObjectOfType<ForgingSpecialUI>().GetComponentsInChildren<ForgingUIWeaponOption>().Single(o => o.weaponID == (int)ForgeableWeaponType.DualAxes).OnPointerClick(null);
        KitCraftScene.AnimationEvent(smith, "SpecialSkillAnimationFinished");
        Assert.False(effects.isShielded);

        Swing(attack);
        Assert.Equal("22/30", Object.FindObjectOfType<WeaponDurabilityUI>().durabilityText.text); // 10 a swing, 2 spared
        AssertNoScriptExceptions();
    }

    [Fact]
    public void StressTestChargedWithTheSpearStrikesForTwiceItsDamageAndCostsDurability()
    {
        StageScene stage = EnterRun();
        Blacksmith smith = (Blacksmith)stage.Player;
        var skills = stage.Part<CharacterSkillManager>();
        smith.GetSkill(Object.Instantiate(skills.characterSkills.OfType<StressTest>().Single())); // as the level-up choice takes it
        StageScene.WalkTo(smith, Vector3.zero);
        Enemy enemy = stage.SpawnEnemy(new Vector3(1.5f, 0.16f, 0f));
        PointMouseAt(enemy.transform.position);
        Forge(smith, ForgeableWeaponType.Spear);

        skills.OnSkill1(Press()); // held: the charge fills in 1.5 s
        Frames(100);
        skills.OnSkill1(Release());
        Frames(2);
        Assert.Equal(70, Health(enemy)); // twice the spear's 15
        Frames(60); // its one strike, then the stress test ends
        Assert.Null(Object.FindObjectOfType<SpearStressTestSpawner>());
        Assert.Equal("5/30", Object.FindObjectOfType<WeaponDurabilityUI>().durabilityText.text); // 25 for the stress test
        Assert.True(skills.GetActiveSkills()[0].IsInCooldown());
        AssertNoScriptExceptions();
    }
}
