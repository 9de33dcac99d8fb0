// The Farmer's kit as shipped (CharacterData/Farmer, CharacterObjects/Farmer): a run started from the character
// selection screen, his planting skills offered at level-up from his shipped pool, seeds watered by his can,
// crops harvested into weapons that hit enemies (tagged "Enemy" as the game's enemy prefabs are).
using System.Linq;
using UnityEngine;
using Xunit;
using static HeroScene;

public class KitFarmerTests : GameTest
{
    /// <summary>The planting skills whose crop is a weapon (the pumpkin gives a buff, the banana tree shoots by itself).</summary>
    static bool GrowsAWeapon(CharacterSkill skill) =>
        skill is Carrodrill || skill is Broccammer || skill is ChillingMint || skill is CorntlingGun ||
        skill is EarthyThyme || skill is SoothingSage || skill is Waterbombelon;

    /// <summary>Presses the skill key of the slot that holds the skill.</summary>
    static void UseSkill(StageScene stage, int skillID)
    {
        int slot = stage.ui.skillIndicators.FindIndex(i => i.GetSkillID() == skillID);
        var skills = stage.Part<CharacterSkillManager>();
        switch (slot)
        {
            case 0: skills.OnSkill1(Press()); break;
            case 1: skills.OnSkill2(Press()); break;
            case 2: skills.OnSkill3(Press()); break;
            case 3: skills.OnSkill4(Press()); break;
            default: skills.OnSkill5(Press()); break;
        }
    }

    /// <summary>The Farmer, a stage and one skill of his shipped pool taken as the level-up choice takes it.</summary>
    static (StageScene, Farmer) EnterWith<T>() where T : CharacterSkill
    {
        StageScene stage = EnterRunFromSelection(CharacterClass.Farmer, spawnInterval: 1000f);
        Farmer farmer = Assert.IsType<Farmer>(stage.Player);
        farmer.GetSkill(Object.Instantiate(stage.Part<CharacterSkillManager>().characterSkills.OfType<T>().Single()));
        StageScene.WalkTo(farmer, Vector3.zero);
        PointMouseAt(new Vector3(10f, 0f, 0f));
        return (stage, farmer);
    }

    /// <summary>Swipes of the watering can (three uses, then a 3 s cooldown), each ending with its animation.</summary>
    static void Water(Farmer farmer, int swipes)
    {
        for (int i = 0; i < swipes; i++)
        {
            farmer.OnSpecialSkill(Press());
            Frames(2);
            KitCraftScene.AnimationEvent(Object.FindObjectOfType<WateringCanWaterBurst>(), "DestroyObject");
            Frames(1);
        }
    }

    [Fact]
    public void APlantingSkillTakenAtLevelUpGrowsACropWateredByTheCanIntoAWeaponThatHitsEnemies()
    {
        StageScene stage = EnterRunFromSelection(CharacterClass.Farmer, spawnInterval: 1000f);
        Farmer farmer = Assert.IsType<Farmer>(stage.Player);
        var attack = farmer.GetComponent<FarmerCharacterAttack>();
        LevelUpUIManager panel = BuildLevelUpPanel(stage.ui);
        StageSystemsScene.GivePassiveSkillRow(stage.ui);

        CharacterSkill planting = null;
        for (int level = 0; level < 5 && planting == null; level++) planting = LevelUpAndTake(farmer, panel, GrowsAWeapon);
        Assert.NotNull(planting);

        StageScene.WalkTo(farmer, Vector3.zero);
        PointMouseAt(new Vector3(10f, 0f, 0f));
        Enemy enemy = stage.SpawnEnemy(new Vector3(1.2f, 0f, 0f));
        UseSkill(stage, planting.skillID); // the seed is planted at the firing point, just beyond the harvesting radius
        Seed seed = Object.FindObjectOfType<Seed>();
        Assert.NotNull(seed);

        // Three swipes of the can (its three uses) water the seed to a grown crop and hurt the enemy beside it.
        Water(farmer, 3);
        Assert.True(seed.IsCropFullyGrown());
        Assert.True(Health(enemy) < 100);

        // Walking onto it harvests it: its crop is the weapon in hand, and it hits the enemy.
        CropWeapon crop = seed.cropWeapon;
        StageScene.WalkTo(farmer, seed.transform.position);
        Assert.Same(crop, attack.currentWeapon);
        PointMouseAt(enemy.transform.position);
        int before = Health(enemy);
        attack.OnAttack(Press());
        Frames(30);
        attack.OnAttack(Release());
        Frames(30);
        Assert.True(Health(enemy) < before);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void AGrownPumpkinIsTakenAsTheAegisNotAsAWeapon()
    {
        (StageScene stage, Farmer farmer) = EnterWith<PumpkinAegis>();
        float blockChance = farmer.currentStats.blockChance;
        UseSkill(stage, stage.Part<CharacterSkillManager>().characterSkills.OfType<PumpkinAegis>().Single().skillID);
        Seed pumpkin = Assert.IsType<PumpkinAegisSeed>(Object.FindObjectOfType<Seed>());
        Water(farmer, 3);
        Assert.True(pumpkin.IsCropFullyGrown());

        StageScene.WalkTo(farmer, pumpkin.transform.position);
        Assert.Null(Object.FindObjectOfType<Seed>());
        Assert.Null(farmer.GetComponent<FarmerCharacterAttack>().currentWeapon);
        Assert.True(farmer.isPumpkinAegisEquiped);
        Assert.Equal(blockChance + 0.2f, farmer.currentStats.blockChance, 3);
        Assert.NotNull(farmer.GetComponent<CharacterStatusEffectManager>().GetApplyedStatusEffect("PumpkinAegis"));
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TheBananaTreeGrowsInFiveWateringsStaysWhenWalkedOnAndShootsEnemiesInRange()
    {
        (StageScene stage, Farmer farmer) = EnterWith<Turretnana>();
        UseSkill(stage, stage.Part<CharacterSkillManager>().characterSkills.OfType<Turretnana>().Single().skillID);
        TurretnanaTree tree = Assert.IsType<TurretnanaTree>(Object.FindObjectOfType<Seed>());
        Water(farmer, 3);
        Assert.False(tree.IsCropFullyGrown());
        Frames(4 * 60); // the can refills
        Water(farmer, 2);
        Assert.True(tree.IsCropFullyGrown());

        StageScene.WalkTo(farmer, tree.transform.position);
        Assert.NotNull(Object.FindObjectOfType<TurretnanaTree>());
        Assert.Null(farmer.GetComponent<FarmerCharacterAttack>().currentWeapon);

        StageScene.WalkTo(farmer, new Vector3(-3f, 0f, 0f));
        Enemy enemy = stage.SpawnEnemy(tree.transform.position + new Vector3(3f, 0f, 0f));
        KitCraftScene.AnimationEvent(tree, "FireBananaProjectile"); // its shooting animation fires
        Frames(60);
        Assert.True(Health(enemy) < 100);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TheCornGunHeldFromMidDodgeStartsFiringWhenTheDodgeEnds()
    {
        (StageScene stage, Farmer farmer) = EnterWith<CorntlingGun>();
        var attack = farmer.GetComponent<FarmerCharacterAttack>();
        UseSkill(stage, stage.Part<CharacterSkillManager>().characterSkills.OfType<CorntlingGun>().Single().skillID);
        Seed seed = Object.FindObjectOfType<Seed>();
        Water(farmer, 3);
        StageScene.WalkTo(farmer, seed.transform.position);
        var gun = Assert.IsType<CorntlingGunWeapon>(attack.currentWeapon);
        int uses = gun.weaponUses;

        // Attack pressed during the dodge, when the gun cannot start yet, and held past it.
        farmer.OnDash(Press());
        Assert.True(stage.Part<CharacterStatus>().isDashing);
        attack.OnAttack(Press());
        Frames(60);

        AssertNoScriptExceptions();
        Assert.True(gun.weaponUses < uses);
        Assert.NotEmpty(Object.FindObjectsOfType<CornProjectile>());
    }
}
