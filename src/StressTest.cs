/*
 * Runs a charge-then-release attack whose form follows the Blacksmith's equipped weapon type.
 * ApplySkillEffect starts a charge: it spawns the dual-axes, spear or claymore spawner at the
 * character, prepares the Blacksmith with the movement debuff and gives the spawner its damage and
 * the current modifiers. ReleaseSkillCharge then calls StartAttack on that spawner, and
 * ResetSkillCharge calls ResetCharge; both clear isCharging. InitializeSkill must run first to
 * cache the Blacksmith, and LevelUpSkill only changes values read by later charges.
 */
using UnityEngine;

public class StressTest : CharacterSkill
{
    // Prefabs
    public GameObject dualAxesStressTestSpawnerPrefab;
    public GameObject spearStressTestSpawnerPrefab;
    public GameObject claymoreStressTestSpawnerPrefab;
    public float claymoreSpikeSummonRadius;
    public float chargeDuration;


    // Skill modifiers
    public float movementSpeedDebuff = 0.5f;
    /// <summary>
    /// Spike count for the claymore spawner; the level-3 branch adds 2 and the final branch adds 3.
    /// </summary>
    public int claymoreSpikeAmount = 5;
    public float claymoreSpikeDelay = 0.5f;
    private float claymoreSpikeSizeMultiplier = 1f;
    public int dualAxesAttackAmount = 5;
    public float dualAxesAttackAnimationSpeed = 1f;
    public int spearAttackAmount = 1;
    public float spearAttackDelay = 0.48f;

    // Private variables
    private Blacksmith blacksmith;
    /// <summary>
    /// Set when a spawner is created and cleared on release or reset; while it is set, new charges
    /// are refused.
    /// </summary>
    private bool isCharging = false;

    // Stress test parents
    private DualAxesStressTest currentDualAxesAttack;
    /// <summary>
    /// Each charge assigns only the field for its own weapon type; release and reset pick a field
    /// by the weapon held when they run.
    /// </summary>
    private SpearStressTestSpawner currentSpearAttack;
    private ClaymoreStressTestSpawner currentClaymoreAttack;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        // Null if the player is not a Blacksmith; the charge, release and reset methods all
        // dereference it.
        blacksmith = StageManager.instance.player as Blacksmith;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if (currentLevel == 2)
        {
            // Subtracts 0.5 each time level 2 is reached, e.g. a duration of 2 becomes 1.5.
            chargeDuration = chargeDuration - 0.5f;
        }
        else if (currentLevel == 3)
        {
            // With the defaults 5, 1 and 5, this gives 7 dual-axe attacks, 2 spear attacks and 7
            // spikes.
            dualAxesAttackAmount = dualAxesAttackAmount + 2;
            spearAttackAmount = spearAttackAmount + 1;
            claymoreSpikeAmount = claymoreSpikeAmount + 2;
        }
        else if (currentLevel == 4)
        {
            movementSpeedDebuff = 0f;
        }
        else
        {
            // Every level other than 2, 3 or 4 lands here; starting from the level-3 values it
            // gives 10, 4 and 10, and it fixes animation speed at 1.5 and spike size at 1.3.
            dualAxesAttackAmount = dualAxesAttackAmount + 3;
            spearAttackAmount = spearAttackAmount + 2;
            claymoreSpikeAmount = claymoreSpikeAmount + 3;
            dualAxesAttackAnimationSpeed = 1.5f;
            claymoreSpikeSizeMultiplier = 1.3f;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        if (!isCharging)
        {
            // No charge starts without a weapon or with a type outside the three handled, so
            // isCharging stays false.
            if (blacksmith.HasWeaponEquipped())
            {
                ForgeableWeapon weapon = blacksmith.GetCurrentWeapon();
                if (weapon.weaponType == ForgeableWeaponType.DualAxes)
                {
                    isCharging = true;
                    currentDualAxesAttack = Instantiate(dualAxesStressTestSpawnerPrefab, characterTransform.position, Quaternion.identity).GetComponent<DualAxesStressTest>();
                    // Each branch spawns at the character's position and prepares the Blacksmith
                    // before defining the spawner's parameters.
                    blacksmith.PrepareForStressTestSkill(this, movementSpeedDebuff);
                    currentDualAxesAttack.DefineParameters(this, weapon as DualAxe, blacksmith, weapon.weaponDamage, skillKnockback, _critChance, chargeDuration, dualAxesAttackAmount, dualAxesAttackAnimationSpeed);
                }
                else if (weapon.weaponType == ForgeableWeaponType.Spear)
                {
                    isCharging = true;
                    currentSpearAttack = Instantiate(spearStressTestSpawnerPrefab, characterTransform.position, Quaternion.identity).GetComponent<SpearStressTestSpawner>();
                    blacksmith.PrepareForStressTestSkill(this, movementSpeedDebuff);
                    // Only the spear spawner gets double weapon damage, e.g. 12 becomes 24, plus
                    // an attack count and delay instead of an animation speed.
                    currentSpearAttack.DefineParameters(this, weapon as Spear, blacksmith, weapon.weaponDamage * 2, skillKnockback, _critChance, chargeDuration, spearAttackAmount, spearAttackDelay);
                }
                else if (weapon.weaponType == ForgeableWeaponType.Claymore)
                {
                    isCharging = true;
                    currentClaymoreAttack = Instantiate(claymoreStressTestSpawnerPrefab, characterTransform.position, Quaternion.identity).GetComponent<ClaymoreStressTestSpawner>();
                    blacksmith.PrepareForStressTestSkill(this, movementSpeedDebuff);
                    // The claymore spawner also receives spike count, delay, summon radius and
                    // size multiplier.
                    currentClaymoreAttack.DefineParameters(this, weapon as Claymore, blacksmith, weapon.weaponDamage, skillKnockback, _critChance, chargeDuration, claymoreSpikeAmount, claymoreSpikeDelay, claymoreSpikeSummonRadius, claymoreSpikeSizeMultiplier);
                }
            }
        }
    }

    public override void ReleaseSkillCharge(Vector3 position, Vector3 direction, Transform characterTransform, float critChance)
    {
        if (isCharging)
        {
            // The weapon is read again at release, so the type held now decides which spawner
            // starts.
            ForgeableWeapon weapon = blacksmith.GetCurrentWeapon();
            if (weapon != null)
            {
                if (weapon.weaponType == ForgeableWeaponType.DualAxes)
                {
                    currentDualAxesAttack.StartAttack();
                    isCharging = false;
                }
                else if (weapon.weaponType == ForgeableWeaponType.Spear)
                {
                    currentSpearAttack.StartAttack();
                    isCharging = false;
                }
                else if (weapon.weaponType == ForgeableWeaponType.Claymore)
                {
                    currentClaymoreAttack.StartAttack();
                    isCharging = false;
                }
            }
        }
    }

    public override void ResetSkillCharge()
    {
        if (isCharging)
        {
            // Like release, this does nothing when no weapon is held.
            ForgeableWeapon weapon = blacksmith.GetCurrentWeapon();
            if (weapon == null)
            {
                return;
            }
            // Mirrors release but calls ResetCharge, then clears isCharging so a new charge can
            // begin.
            ForgeableWeaponType weaponType = weapon.weaponType;
            if (weaponType == ForgeableWeaponType.DualAxes)
            {
                currentDualAxesAttack.ResetCharge();
                isCharging = false;
            }
            else if (weaponType == ForgeableWeaponType.Spear)
            {
                currentSpearAttack.ResetCharge();
                isCharging = false;
            }
            else if (weaponType == ForgeableWeaponType.Claymore)
            {
                currentClaymoreAttack.ResetCharge();
                isCharging = false;
            }
        }
    }
}
