/*
 * Sculptor's chisel weapon. Each attack spawns a thrust from the weapon effect prefab, turns it
 * toward the aim, parents it to the character, and gives its ChiselDamageCollider damage, status
 * effects and sculpting parameters. From weapon level 4, every third attack is a super thrust with
 * five times the length and double damage. Level ups change the sculpt impact level, knockback and
 * max-level flag, and the setters store crit and size bonuses. All of these are copied into each
 * thrust when it spawns, so a change reaches only thrusts spawned afterwards.
 */
using UnityEngine;

public class Chisel : Weapon
{
    public GameObject powerfulThrustPrefab;
    /// <summary>
    /// Chance from 0 to 1 that a statue hit at max weapon level passes 99 instead of 1 to the
    /// statue; 0.1 is about one hit in ten.
    /// </summary>
    public float chanceToCompleteStatue = 0.1f;
    private int sculptImpactLevel = 1;
    /// <summary>
    /// Counts attacks since the last super thrust; it only advances at weapon level 4 or higher.
    /// </summary>
    private int thrustAmount;
    private float sculptKnockbackStrength = 2f;
    private float sculptImpactBonusSizeMultiplier = 1f;
    /// <summary>
    /// Set at weapon level 6 and passed to each thrust's collider, where it enables the statue
    /// completion roll.
    /// </summary>
    private bool levelMaxReached;
    private float woodCritChanceBonus;
    private float marbleCritChanceBonus;

    public override void PerformWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform)
    {
        // At level 4 or more the counter goes 1, 2, 3 over three attacks; the third resets it to 0
        // and spawns a super thrust, so two normal thrusts come before each super one.
        if(weaponLevel >= 4)
        {
            thrustAmount += 1;
            if(thrustAmount >= 3)
            {
                thrustAmount = 0;
                // Atan2 turns the aim vector into a Z rotation in degrees; for example, (0, 1)
                // gives 90.
                SpawnSuperThrust(position, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg, characterTransform);
            }
            else
            {
                SpawnThrust(position, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg, characterTransform);
            }
        }
        else
        {
            SpawnThrust(position, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg, characterTransform);
        }
        // The food system reacts to every attack, normal or super, before the weapon enters
        // cooldown.
        FoodSystemManager.instance.ReactToWeaponAttack();
        isInCooldown = true;
    }

    protected void SpawnThrust(Vector3 position, float angle, Transform characterTransform)
    {
        GameObject chiselThrust = Instantiate(weaponEffect, position, Quaternion.identity);
        ChiselDamageCollider chiselDamageCollider = chiselThrust.GetComponent<ChiselDamageCollider>();
        chiselThrust.transform.eulerAngles = new Vector3(0f, 0f, angle);
        // Parenting to the character makes the thrust follow the character's movement after it
        // spawns.
        chiselThrust.transform.parent = characterTransform;

        // Only local X, the axis along the aim, is scaled. From level 3 the factor gains 0.5, so a
        // size multiplier of 1 gives 1.5 times the prefab length instead of 1.
        if(weaponLevel >= 3)
        {
            chiselThrust.transform.localScale = new Vector3(chiselThrust.transform.localScale.x * (0.5f + weaponSwipeSizeMultiplier), chiselThrust.transform.localScale.y, chiselThrust.transform.localScale.z);
        }
        else
        {
            chiselThrust.transform.localScale = new Vector3(chiselThrust.transform.localScale.x * weaponSwipeSizeMultiplier, chiselThrust.transform.localScale.y, chiselThrust.transform.localScale.z);
        }

        // Status and chance lists are read by the same index, so each chance list must be at least
        // as long as its effect list.
        for (int i = 0; i < statusEffects.Count; i++)
        {
            chiselDamageCollider.AddStatusEffect(statusEffects[i], chancesToApplyStatus[i], false);
        }

        for (int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            chiselDamageCollider.AddStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], false);
        }

        chiselThrust.GetComponent<ChiselSwipe>().DefineParameters(this);

        // Crit chance is read from the character stats at spawn time, so stat changes apply from
        // the next thrust.
        chiselDamageCollider.SetAttributes(weaponDamage, weaponKnockback, characterStats.critChance, weaponHitEffect, shouldHitEffectRotate);
        chiselDamageCollider.DefineSculptImpactParameters(sculptImpactLevel, sculptKnockbackStrength, levelMaxReached, chanceToCompleteStatue, woodCritChanceBonus, marbleCritChanceBonus, sculptImpactBonusSizeMultiplier);
    }

    /// <summary>
    /// Same setup as SpawnThrust, but with a fixed X scale of five that ignores the size
    /// multiplier, double weapon damage, and after-damage effects added with the last flag true
    /// instead of false.
    /// </summary>
    protected void SpawnSuperThrust(Vector3 position, float angle, Transform characterTransform)
    {
        GameObject chiselThrust = Instantiate(weaponEffect, position, Quaternion.identity);
        ChiselDamageCollider chiselDamageCollider = chiselThrust.GetComponent<ChiselDamageCollider>();

        for (int i = 0; i < statusEffects.Count; i++)
        {
            chiselDamageCollider.AddStatusEffect(statusEffects[i], chancesToApplyStatus[i], false);
        }

        for (int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            chiselDamageCollider.AddStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
        }

        chiselThrust.transform.eulerAngles = new Vector3(0f, 0f, angle);
        chiselThrust.transform.parent = characterTransform;
        chiselThrust.transform.localScale = new Vector3(chiselThrust.transform.localScale.x * 5, chiselThrust.transform.localScale.y, chiselThrust.transform.localScale.z);
        chiselThrust.GetComponent<ChiselSwipe>().DefineParameters(this);
        chiselDamageCollider.SetAttributes(weaponDamage * 2, weaponKnockback, characterStats.critChance, weaponHitEffect, shouldHitEffectRotate);
        chiselDamageCollider.DefineSculptImpactParameters(sculptImpactLevel, sculptKnockbackStrength, levelMaxReached, chanceToCompleteStatue, woodCritChanceBonus, marbleCritChanceBonus, sculptImpactBonusSizeMultiplier);
    }

    /// <summary>
    /// Does nothing once maxLevel is reached. Levels 2, 3, 5 and 6 change sculpt parameters here;
    /// levels 3 and 4 also unlock the longer thrust and the super thrust through the weaponLevel
    /// checks in the attack code.
    /// </summary>
    public override void IncreaseWeaponLevel()
    {
        if(weaponLevel == maxLevel)
        {
            return;
        }
        else
        {
            weaponLevel++;
            switch (weaponLevel)
            {
                case 2:
                    sculptImpactLevel = 2;
                    break;
                case 3:
                    sculptKnockbackStrength = 4f;
                    break;
                case 5:
                    sculptImpactLevel = 3;
                    break;
                case 6:
                    levelMaxReached = true;
                    break;
            }
        }
    }

    /// <summary>
    /// Starts at 1, becomes 2 at weapon level 2 and 3 at weapon level 5.
    /// </summary>
    public int GetChiselImpactLevel()
    {
        return sculptImpactLevel;
    }

    /// <summary>
    /// Starts at 2 and becomes 4 at weapon level 3.
    /// </summary>
    public float GetChiselImpactKnockback()
    {
        return sculptKnockbackStrength;
    }

    /// <summary>
    /// These three setters store values that are read only when the next thrust is spawned.
    /// </summary>
    public void SetWoodCritChanceBonus(float bonus)
    {
        woodCritChanceBonus = bonus;
    }

    public void SetMarbleCritChanceBonus(float bonus)
    {
        marbleCritChanceBonus = bonus;
    }

    public void SetSculptImpactSizeBonusMultiplier(float bonus)
    {
        sculptImpactBonusSizeMultiplier = bonus;
    }
}
