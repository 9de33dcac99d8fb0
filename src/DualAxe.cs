/*
 * A dual-axe weapon. DefineParameters copies the buff assets and sets the weapon level to the
 * blacksmith's dual-axe mastery plus one; higher levels unlock movement and attack speed buffs on
 * kill and a third attack. IncreaseWeaponLevel raises the level by one, up to maxLevel, and
 * reapplies the unlocks. Each PerformWeaponAttack spawns a swing attached to the character,
 * configures its collider, and cycles the animation index. Every third attack made with an
 * elemental augment also spawns an elemental burst through CheckAugment. A separate kill counter
 * heals the blacksmith every 15 defeats.
 */
using UnityEngine;

public class DualAxe : ForgeableWeapon
{
    public StatBuff attackSpeedBuff;
    public StatBuff movementSpeedBuff;

    public GameObject fireBurstPrefab;
    public GameObject waterBurstPrefab;
    public GameObject tornadoPrefab;
    public BurnDebuff burnDebuff;
    public BleedingDebuff bleedDebuff;
    public FreezeDebuff freezeDebuff;
    
    private int animationIndex = 1;
    private bool isThirdAttackUnlocked = false;
    private float movementSpeedBuffOnKill = 0f;
    private float attackSpeedBuffOnKill = 0f;
    private float buffDuration = 5f;

    private int attackNumber = 0;
    private int enemiesDefeatedForHeal = 15;
    private int currentEnemiesDefeated = 0;
    private int durabilityUseReduction = 0;
    

    public override void DefineParameters()
    {
        base.DefineParameters();
        // The buffs are instantiated as copies so that setting their duration and strength does
        // not change the shared assets. Later strength updates then write to these copies.
        attackSpeedBuff = Instantiate(attackSpeedBuff);
        attackSpeedBuff.hasDuration = true;
        attackSpeedBuff.effectDuration = buffDuration;
        
        movementSpeedBuff = Instantiate(movementSpeedBuff);
        movementSpeedBuff.hasDuration = true;
        movementSpeedBuff.effectDuration = buffDuration;
        
        int weaponSkillLevel = blacksmith.GetDualAxesMasteryLevel();
        // The level is the mastery level plus one. For example, mastery 0 gives level 1 with no
        // unlocks, and mastery 4 gives level 5 with every unlock.
        weaponLevel = weaponSkillLevel + 1;

        // The thresholds are cumulative. Level 2 adds movement speed 0.1, level 3 unlocks the
        // third attack, level 4 adds attack speed 0.1, and level 5 or more raises both to 0.2.
        if (weaponLevel > 1)
        {
            movementSpeedBuffOnKill = 0.1f;
        }
        if (weaponLevel > 2)
        {
            isThirdAttackUnlocked = true;
        }
        if (weaponLevel > 3)
        {
            attackSpeedBuffOnKill = 0.1f;
        }
        if (weaponLevel > 4)
        {
            attackSpeedBuffOnKill = 0.2f;
            movementSpeedBuffOnKill = 0.2f;
        }
        attackSpeedBuff.effectStrength = attackSpeedBuffOnKill;
        movementSpeedBuff.effectStrength = movementSpeedBuffOnKill;
    }

    public override void IncreaseWeaponLevel()
    {
        base.IncreaseWeaponLevel();
        weaponLevel++;
        // Clamping here keeps weaponLevel at or below maxLevel however often this is called.
        if (weaponLevel >= maxLevel)
        {
            weaponLevel = maxLevel;
        }
        if (weaponLevel > 1)
        {
            movementSpeedBuffOnKill = 0.1f;
        }
        if (weaponLevel > 2)
        {
            isThirdAttackUnlocked = true;
        }
        if (weaponLevel > 3)
        {
            attackSpeedBuffOnKill = 0.1f;
        }
        // Above level 4, this path sets attack speed to 0.15 and movement speed to 0.2.
        if (weaponLevel > 4)
        {
            attackSpeedBuffOnKill = 0.15f;
            movementSpeedBuffOnKill = 0.2f;
        }
        attackSpeedBuff.effectStrength = attackSpeedBuffOnKill;
        movementSpeedBuff.effectStrength = movementSpeedBuffOnKill;
    }

    public override void PerformWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform)
    {
        GameObject newEffect = Instantiate(weaponEffect, position, Quaternion.identity);
        // Atan2 returns radians, which are converted to degrees so the swing faces the attack
        // direction. For example, a direction of (0,1) gives 90.
        newEffect.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
        // Parenting makes the swing move with the character for its lifetime.
        newEffect.transform.parent = characterTransform;
        newEffect.transform.localScale *= weaponSwipeSizeMultiplier;
        newEffect.GetComponent<DualAxesSwipe>().DefineParameters(animationIndex, 1, currentElementalAugment, false);
        DualAxesDamageCollider damageCollider = newEffect.GetComponent<DualAxesDamageCollider>();
        damageCollider.SetAttributes(weaponDamage, weaponKnockback, characterStats.critChance, weaponHitEffect,
            shouldHitEffectRotate);
        // The status effects and their chances are paired by index, so each chance list must be at
        // least as long as its effect list.
        for (int i = 0; i < statusEffects.Count; i++)
        {
            damageCollider.AddStatusEffect(statusEffects[i], chancesToApplyStatus[i]);
        }
        for (int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            damageCollider.AddStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
        }

        // A buff is attached only when its strength is above zero, which means movement speed from
        // level 2 and attack speed from level 4.
        if (movementSpeedBuffOnKill > 0)
        {
            damageCollider.DefineMovementSpeedBuff(movementSpeedBuff);
        }
        if (attackSpeedBuffOnKill > 0)
        {
            damageCollider.DefineAttackSpeedBuff(attackSpeedBuff);
        }
        if (isLegendary)
        {
            damageCollider.SetAsLegendary(this);
        }
        
        // The index is advanced after this attack has used it. It cycles 1, 2 without the third
        // attack and 1, 2, 3 with it.
        animationIndex++;
        if (!isThirdAttackUnlocked)
        {
            if (animationIndex > 2)
            {
                animationIndex = 1;
            }
        }
        else
        {
            // Reaching 4 means the attack just made was the third one, so that swing is moved to
            // 0.16 above the character before the index wraps back to 1.
            if (animationIndex == 4)
            {
                newEffect.transform.position = new Vector3(characterTransform.position.x,
                    characterTransform.position.y + 0.16f, characterTransform.position.z);
            }
            if (animationIndex > 3)
            {
                animationIndex = 1;
            }
        }
        // The elemental burst is placed at the centre of the swing's collider bounds, after any
        // repositioning of the third attack.
        CheckAugment(newEffect.GetComponent<Collider2D>().bounds.center);
        isInCooldown = true;
    }

    private void CheckAugment(Vector3 position)
    {
        if (currentElementalAugment != ElementalAugmentType.None)
        {
            // Only attacks made with an augment advance this counter, so a burst comes on every
            // third augmented attack (counts 1, 2, 3, then reset to 0).
            attackNumber++;
            if (attackNumber > 2)
            {
                attackNumber = 0;
                int masteryLevel = blacksmith.GetAugmentMasteryLevel();
                float sizeMultiplier = 1;
                bool applyExtraEffects = false;
                // Mastery 1 gives size 1.2 with no extras, mastery 2 gives size 1 with extras, and
                // mastery 3 gives size 1.5 with extras. Level 0 gives size 1 with no extras, and
                // levels above 3 give size 1 with extras.
                if (masteryLevel == 1)
                {
                     sizeMultiplier = 1.2f;
                }
                else if (masteryLevel == 3)
                {
                    sizeMultiplier = 1.5f;
                }

                if (masteryLevel >= 2)
                {
                    applyExtraEffects = true;
                }
                switch (currentElementalAugment)
                {
                    case ElementalAugmentType.Fire:
                        GameObject newFireBurst = Instantiate(fireBurstPrefab, position, Quaternion.identity);
                        AttackWithDuration fireAttack = newFireBurst.GetComponent<AttackWithDuration>();
                        fireAttack.DefineParameters(weaponDamage,0, characterStats.critChance, 1f);
                        fireAttack.transform.localScale *= sizeMultiplier;
                        if (applyExtraEffects)
                        {
                            BurnDebuff newBurn = Instantiate(burnDebuff);
                            // The burn is a copy with its damage set to 30, so the shared burn
                            // asset keeps its own value.
                            newBurn.damage = 30;
                            fireAttack.skillDamageCollider.SetStatusEffect(newBurn);
                        }
                        break;
                    case ElementalAugmentType.Wind:
                        GameObject newTornado = Instantiate(tornadoPrefab, position, Quaternion.identity);
                        AttackWithDuration tornadoAttack = newTornado.GetComponent<AttackWithDuration>();
                        tornadoAttack.DefineParameters(weaponDamage,0, characterStats.critChance, 1f);
                        tornadoAttack.transform.localScale *= sizeMultiplier;
                        if (applyExtraEffects)
                        {
                            BleedingDebuff newBleed = Instantiate(bleedDebuff);
                            // On the wind tornado, the bleed is passed a chance of 1 and the true
                            // flag.
                            tornadoAttack.skillDamageCollider.SetStatusEffect(newBleed, 1f, true);
                        }
                        break;
                    case ElementalAugmentType.Water:
                        GameObject newWaterBurst = Instantiate(waterBurstPrefab, position, Quaternion.identity);
                        WaterPillar waterPillar = newWaterBurst.GetComponent<WaterPillar>();
                        waterPillar.DefineParameters(weaponDamage, 0,characterStats.critChance);
                        waterPillar.transform.localScale *= sizeMultiplier;
                        if (applyExtraEffects)
                        {
                            // On the water burst, the freeze is applied with a 0.35 chance and
                            // uses its own copy of the debuff.
                            waterPillar.skillDamageCollider.SetStatusEffect(Instantiate(freezeDebuff), 0.35f);
                        }
                        break;
                }
            }
        }
    }

    public void IncreaseAmountOfEnemiesDefeated()
    {
        currentEnemiesDefeated++;
        // Every 15th defeat heals one point and resets the counter. For example, after 7 defeats
        // the indicator shows 7/15, about 0.47, and right after a heal it shows 0.
        if (currentEnemiesDefeated >= enemiesDefeatedForHeal)
        {
            currentEnemiesDefeated = 0;
            blacksmith.HealCharacter(1);
            // At legendary level 2, the heal also starts the axe's invulnerability.
            if (legendarylevel == 2)
            {
                blacksmith.InitiateLegendaryAxeInvulnerability();
            }
        }
        blacksmith.UpdateLegendaryAxeIndicator((float)currentEnemiesDefeated / (float)enemiesDefeatedForHeal);
    }

    public void SetDurabilityUseReduction(int amount)
    {
        durabilityUseReduction = amount;
    }

    public int GetDurabilityUseReduction()
    {
        return durabilityUseReduction;
    }
}
