/*
 * Sets up the blacksmith's spear and carries out its thrusts. DefineParameters and
 * IncreaseWeaponLevel turn the blacksmith's spear mastery into a weapon level, and that level
 * unlocks a crit bonus and the point collider. PerformWeaponAttack spawns a SpearThrust effect
 * aimed along the attack direction and passes it the spear's damage, status effects and slow
 * settings. A legendary spear also spawns extra thrusts in a fan around the main one. CheckAugment
 * then counts each attack that has an elemental augment, and on every third one it spawns a fire,
 * wind or water burst, scaled by augment mastery.
 */
using UnityEngine;
using UnityEngine.Events;

public class Spear : ForgeableWeapon
{
    [Header("Elemental Augments")]
    public GameObject fireBurstPrefab;
    public GameObject waterBurstPrefab;
    public GameObject tornadoPrefab;
    public BurnDebuff burnDebuff;
    public BleedingDebuff bleedDebuff;
    public FreezeDebuff freezeDebuff;

    private bool isPointColliderUnlocked;
    /// <summary>
    /// Extra share of damage on the point collider. SpearThrust adds ceil(damage × this), so with
    /// 10 damage and 0.2 the point hits for 12. IncreasePointColliderDamageBonus raises it, and
    /// DefineParameters adds 0.3 at weapon level 5 and above.
    /// </summary>
    float pointColliderDamageBonus = 0.2f;
    /// <summary>
    /// Added to the character's crit chance for every thrust, and read through GetCritChanceBonus
    /// by the throw and Stress Test code.
    /// </summary>
    private float critChanceBonus;
    /// <summary>
    /// Counts only attacks that carry an augment; CheckAugment resets it when it fires.
    /// </summary>
    private int attackNumber;
    private bool shouldCauseSlow;
    private float slowChance;

    public override void DefineParameters()
    {
        base.DefineParameters();
        // The weapon level is spear mastery plus one. Mastery 0 gives level 1 with no bonuses.
        // Mastery 4 gives level 5, which means 0.2 crit bonus, the point collider unlocked and a
        // point bonus of 0.2 + 0.3 = 0.5.
        int spearLevel = blacksmith.GetSpearMasteryLevel();
        weaponLevel = spearLevel + 1;

        // The thresholds add up: each higher level keeps the unlocks below it, and level 5
        // replaces the 0.1 crit bonus with 0.2.
        if (weaponLevel > 1)
        {
            critChanceBonus = 0.1f;
        }
        if (weaponLevel > 2)
        {
            isPointColliderUnlocked = true;
        }
        if (weaponLevel > 4)
        {
            critChanceBonus = 0.2f;
            pointColliderDamageBonus += 0.3f;
        }

    }

    public override void IncreaseWeaponLevel()
    {
        base.IncreaseWeaponLevel();
        // The level is clamped at maxLevel, and then the same crit and point-collider thresholds
        // are applied again. Unlike DefineParameters, this method leaves pointColliderDamageBonus
        // unchanged.
        weaponLevel++;
        if (weaponLevel >= maxLevel)
        {
            weaponLevel = maxLevel;
        }
        if (weaponLevel > 1)
        {
            critChanceBonus = 0.1f;
        }
        if (weaponLevel > 2)
        {
            isPointColliderUnlocked = true;
        }
        if (weaponLevel > 4)
        {
            critChanceBonus = 0.2f;
        }
    }


    public override void PerformWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform)
    {
        GameObject effect = Instantiate(weaponEffect, position, Quaternion.identity);
        // Atan2 gives radians, which are turned into degrees for the z rotation; a direction of
        // (0, 1) gives 90.
        effect.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
        // Parenting to the character makes the thrust move with the hero while it plays.
        effect.transform.parent = characterTransform;
        // The crit passed on is the sum of both values, for example 0.05 + 0.1 = 0.15. The false
        // argument marks this as the main thrust.
        effect.GetComponent<SpearThrust>().DefineParameters(isPointColliderUnlocked, pointColliderDamageBonus, weaponDamage, weaponKnockback, characterStats.critChance + critChanceBonus, weaponHitEffect, shouldHitEffectRotate, currentElementalAugment, false, shouldCauseSlow, slowChance);
        // Gives the blacksmith the final z angle of the thrust, in degrees.
        blacksmith.LaunchHeroicAxe(effect.transform.eulerAngles.z);

        //Status Effects
        for (int i = 0; i < statusEffects.Count; i++)
        {
            // statusEffects and chancesToApplyStatus are read with the same index, so the chance
            // list needs at least as many entries. These effects go only on the main thrust's
            // collider, never on the legendary extras.
            effect.GetComponent<SpearThrust>().damageCollider.AddStatusEffect(statusEffects[i], chancesToApplyStatus[i], false);
        }
        for (int z = 0; z < afterDamageStatusEffects.Count; z++)
        {
            // The final true puts these on the collider as after-damage effects, which keeps them
            // apart from the on-hit list above.
            effect.GetComponent<SpearThrust>().damageCollider.AddStatusEffect(afterDamageStatusEffects[z], chancesToApplyStatusAfterDamage[z], true);
        }

        // A legendary spear adds thrusts at +30 and −30 degrees. Their isAdditionalThrust flag is
        // true, so only the main thrust triggers the food reaction.
        if (isLegendary)
        {
            GameObject effect2 = Instantiate(weaponEffect, position, Quaternion.identity);
            effect2.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI + 30);
            effect2.transform.parent = characterTransform;
            effect2.GetComponent<SpearThrust>().DefineParameters(isPointColliderUnlocked, pointColliderDamageBonus, weaponDamage, weaponKnockback, characterStats.critChance + critChanceBonus, weaponHitEffect, shouldHitEffectRotate, currentElementalAugment, true, shouldCauseSlow, slowChance);

            GameObject effect3 = Instantiate(weaponEffect, position, Quaternion.identity);
            effect3.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI - 30);
            effect3.transform.parent = characterTransform;
            effect3.GetComponent<SpearThrust>().DefineParameters(isPointColliderUnlocked, pointColliderDamageBonus, weaponDamage, weaponKnockback, characterStats.critChance + critChanceBonus, weaponHitEffect, shouldHitEffectRotate, currentElementalAugment, true, shouldCauseSlow, slowChance);

            // At legendary level 2 a further pair is added at ±60 degrees, so the attack has five
            // thrusts in all.
            if (legendarylevel == 2)
            {
                GameObject effect4 = Instantiate(weaponEffect, position, Quaternion.identity);
                effect4.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI + 60);
                effect4.transform.parent = characterTransform;
                effect4.GetComponent<SpearThrust>().DefineParameters(isPointColliderUnlocked, pointColliderDamageBonus, weaponDamage, weaponKnockback, characterStats.critChance + critChanceBonus, weaponHitEffect, shouldHitEffectRotate, currentElementalAugment, true, shouldCauseSlow, slowChance);

                GameObject effect5 = Instantiate(weaponEffect, position, Quaternion.identity);
                effect5.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI - 60);
                effect5.transform.parent = characterTransform;
                effect5.GetComponent<SpearThrust>().DefineParameters(isPointColliderUnlocked, pointColliderDamageBonus, weaponDamage, weaponKnockback, characterStats.critChance + critChanceBonus, weaponHitEffect, shouldHitEffectRotate, currentElementalAugment, true, shouldCauseSlow, slowChance);
            }
        }

        // Augment bursts spawn at the centre of the main thrust's collider bounds.
        CheckAugment(effect.GetComponent<Collider2D>().bounds.center);

        //Set Cooldown
        isInCooldown = true;

    }

    public float GetCritChanceBonus()
    {
        return critChanceBonus;
    }

    private void CheckAugment(Vector3 position)
    {
        // Returning before the counter moves means attacks without an augment never count toward
        // the third-attack burst.
        if (currentElementalAugment == ElementalAugmentType.None)
        {
            return;
        }

        attackNumber++;
        // The counter goes 1, 2, 3. On the third augmented attack it is above 2, so it resets to 0
        // and the burst fires.
        if (attackNumber > 2)
        {
            attackNumber = 0;
            int augmentLevel = blacksmith.GetAugmentMasteryLevel();

            // Augment mastery 1 scales the burst to 1.2 and mastery 3 to 1.5. Any other level, 2
            // included, leaves the scale at 1.
            float scale = 1f;
            if (augmentLevel == 1)
            {
                scale = 1.2f;
            }
            else if (augmentLevel == 3)
            {
                scale = 1.5f;
            }

            bool shouldApplyDebuff = false;
            // Debuffs are added only from augment mastery 2 upward.
            if (augmentLevel >= 2)
            {
                shouldApplyDebuff = true;
            }

            switch (currentElementalAugment)
            {
                case ElementalAugmentType.Fire:
                    // The bursts use the character's base crit chance, without critChanceBonus.
                    AttackWithDuration fireBurst = Instantiate(fireBurstPrefab, position, Quaternion.identity).GetComponent<AttackWithDuration>();
                    fireBurst.DefineParameters(weaponDamage, 0, characterStats.critChance, 1f);
                    fireBurst.transform.localScale *= scale;

                    if (shouldApplyDebuff)
                    {
                        // Instantiate copies the debuff asset, so setting its damage to 30 leaves
                        // the shared asset untouched.
                        BurnDebuff newDebuff = Instantiate(burnDebuff);

                        newDebuff.damage = 30;
                        fireBurst.skillDamageCollider.SetStatusEffect(newDebuff, 1f, false);
                    }
                    break;
                case ElementalAugmentType.Wind:
                    AttackWithDuration tornado = Instantiate(tornadoPrefab, position, Quaternion.identity).GetComponent<AttackWithDuration>();
                    tornado.DefineParameters(weaponDamage, 0, characterStats.critChance, 1f);
                    tornado.transform.localScale *= scale;

                    if (shouldApplyDebuff)
                    {
                        BleedingDebuff newDebuff = Instantiate(bleedDebuff);
                        // The bleed is added with chance 1; its final flag is true, while the burn
                        // and freeze use false.
                        tornado.skillDamageCollider.SetStatusEffect(newDebuff, 1f, true);
                    }
                    break;
                case ElementalAugmentType.Water:
                    WaterPillar waterBurst = Instantiate(waterBurstPrefab, position, Quaternion.identity).GetComponent<WaterPillar>();
                    waterBurst.DefineParameters(weaponDamage, 0, characterStats.critChance);
                    waterBurst.transform.localScale *= scale;

                    if (shouldApplyDebuff)
                    {
                        FreezeDebuff newDebuff = Instantiate(freezeDebuff);
                        // Freeze goes on with a 0.35 chance, where burn and bleed use 1.
                        waterBurst.skillDamageCollider.SetStatusEffect(newDebuff, 0.35f, false);
                    }
                    break;
            }
        }
    }

    public void IncreasePointColliderDamageBonus(float amount)
    {
        // The bonus is added to the current value. It takes effect on the next thrust, because
        // each thrust receives the value when it spawns.
        pointColliderDamageBonus = pointColliderDamageBonus + amount;
    }

    public void IncreaseSlowChance(float chance) 
    {
        // Each call turns the slow on and adds to the chance: two calls with 0.1 give 0.2.
        shouldCauseSlow = true;
        slowChance = slowChance + chance;
    }

}
