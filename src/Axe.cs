/*
 * Spawns the axe's charged swing and sets its damage from the charge level and the Lumberjack's
 * hoarder's pride buff. Level-ups switch on extras: a timed movement speed buff on charge 2 and
 * higher, and at level 6 a cutting wave on the strongest charge. SetParameters must run before any
 * attack, because it caches the Lumberjack that every damage formula and buff call reads. The
 * setters store bonuses that the attack reads or that callers read back through the getters.
 */
using UnityEngine;

public class Axe : Weapon
{
    /// <summary>
    /// Used as a template: each buff is instantiated from it, so changing duration or strength
    /// never touches this asset.
    /// </summary>
    public StatBuff movementSpeedBuff;
    public GameObject cuttingWavePrefab;
    public float level2ChargeMovSpeedBuff = 10f;
    public float level3ChargeMovSpeedBuff = 20f;

    /// <summary>
    /// Set by IncreaseWeaponLevel at level 2 and never cleared; it gates the speed buff on charge 2
    /// and higher.
    /// </summary>
    private bool shouldGiveMovSpeedBuff;
    private Lumberjack lumberjack;
    /// <summary>
    /// Set at weapon level 6; it enables the cutting wave on the else branch of the attack.
    /// </summary>
    private bool isGiantWaveActive;
    private float moveSpeedBuffBonus;
    private float bonusChargeDamage;
    private float chargeBurstStunDurationBonus;
    private float chargeBurstDamageBonus;
    /// <summary>
    /// The size multipliers start at 1, so a bonus that was never set leaves the scale unchanged.
    /// </summary>
    private float chargeBurstSizeMultiplier = 1f;
    private float cuttingWaveDamageBonus;
    private float cuttingWaveSizeMultiplier = 1f;

    public override void SetParameters(CharacterStats stats, Transform _characterTransform, CharacterStatusEffectManager statusEffectManager)
    {
        base.SetParameters(stats, _characterTransform, statusEffectManager);

        // Cached once here; the attack reads it for the pride buff and to apply buffs, so attacks
        // depend on this call running first.
        lumberjack = _characterTransform.GetComponent<Lumberjack>();
    }

    public override void PerformChargedWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform, int chargeLevel)
    {
        GameObject newAttack = Instantiate(weaponEffect, position, Quaternion.identity);
        // Atan2 gives the direction's angle in radians, and the code turns it into degrees around
        // z. For example, direction (0,1) gives 90 degrees.
        newAttack.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
        // Parenting the swing to the character makes it move with them for its lifetime.
        newAttack.transform.parent = characterTransform;
        newAttack.GetComponent<AxeSwipe>().DefineParameters(chargeLevel);

        AxeDamageCollider damageCollider = newAttack.GetComponent<AxeDamageCollider>();

        // Status effects and their chances are paired by index, so each chance list must be at
        // least as long as its effect list.
        for (int i = 0; i < statusEffects.Count; i++)
        {
            damageCollider.AddStatusEffect(statusEffects[i], chancesToApplyStatus[i]);
        }

        for (int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            damageCollider.AddStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
        }

        // Base damage is weaponDamage + ceil(weaponDamage × pride buff). For example, weaponDamage
        // 10 with buff 0.25 gives 10 + ceil(2.5) = 13.
        if (chargeLevel == 1)
        {
            damageCollider.SetAttributes(weaponDamage + Mathf.CeilToInt(weaponDamage * lumberjack.GetHoardersPrideDamageBuff()), weaponKnockback, characterStats.critChance, weaponHitEffect, shouldHitEffectRotate);
        }
        else if (chargeLevel == 2)
        {
            // Charge 2 scales the base by 2 plus the bonus, rounds up and adds 0.5 knockback. For
            // example, base 13 with bonus 0.1 gives ceil(13 × 2.1) = 28.
            float multiplier = 2f + bonusChargeDamage;
            damageCollider.SetAttributes(Mathf.CeilToInt((weaponDamage + Mathf.CeilToInt(weaponDamage * lumberjack.GetHoardersPrideDamageBuff())) * multiplier), weaponKnockback + 0.5f, characterStats.critChance, weaponHitEffect, shouldHitEffectRotate);

            if (shouldGiveMovSpeedBuff)
            {
                // A fresh copy lasting 3 seconds, with strength 0.1 plus the bonus.
                StatBuff newStatBuff = Instantiate(movementSpeedBuff);
                newStatBuff.hasDuration = true;
                newStatBuff.effectDuration = 3f;
                newStatBuff.effectStrength = 0.1f + moveSpeedBuffBonus;
                lumberjack.ApplyStatusEffect(newStatBuff);
            }
        }
        else
        {
            // Every charge level other than 1 or 2 lands here and uses ×3 with +1 knockback.
            float multiplier = 3f + bonusChargeDamage;
            damageCollider.SetAttributes(Mathf.CeilToInt((weaponDamage + Mathf.CeilToInt(weaponDamage * lumberjack.GetHoardersPrideDamageBuff())) * multiplier), weaponKnockback + 1f, characterStats.critChance, weaponHitEffect, shouldHitEffectRotate);

            if (shouldGiveMovSpeedBuff)
            {
                StatBuff newStatBuff = Instantiate(movementSpeedBuff);
                newStatBuff.hasDuration = true;
                newStatBuff.effectDuration = 3f;
                newStatBuff.effectStrength = 0.2f + moveSpeedBuffBonus;
                lumberjack.ApplyStatusEffect(newStatBuff);
            }

            if (isGiantWaveActive)
            {
                // The wave uses its own bonus rather than bonusChargeDamage, so it gets base × (3
                // + cuttingWaveDamageBonus). It faces the swing but is not parented to the
                // character.
                float multiplier2 = 3f + cuttingWaveDamageBonus;
                GameObject cuttingWaveObject = Instantiate(cuttingWavePrefab, position, Quaternion.identity);
                AxeCuttingWave cuttingWave = cuttingWaveObject.GetComponent<AxeCuttingWave>();
                cuttingWave.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
                cuttingWave.DefineParameters(Mathf.CeilToInt((weaponDamage + Mathf.CeilToInt(weaponDamage * lumberjack.GetHoardersPrideDamageBuff())) * multiplier2), characterStats.critChance, weaponHitEffect);
                cuttingWaveObject.transform.localScale *= cuttingWaveSizeMultiplier;
            }
        }

        // The charge level is passed on so that tree cutting in the collider can scale with it.
        damageCollider.DefineTreeCutParameters(chargeLevel);

        if (weaponLevel >= 3)
        {
            // From weapon level 3 on, each tree cut by this swing passes one extra lumber.
            damageCollider.bonusLumber = 1;
        }

        FoodSystemManager.instance.ReactToWeaponAttack();
        isInCooldown = true;
    }

    public override void IncreaseWeaponLevel()
    {
        // At max level the call returns early, so extra calls change nothing.
        if (weaponLevel == maxLevel)
        {
            return;
        }

        weaponLevel++;

        // Only levels 2 and 6 change state here; levels 3 to 5 do nothing in this method.
        switch (weaponLevel)
        {
            case 2:
                shouldGiveMovSpeedBuff = true;
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
            case 6:
                isGiantWaveActive = true;
                break;
            default:
                break;
        }
    }

    public void SetMovementSpeedBuffBonus(float bonus)
    {
        moveSpeedBuffBonus = bonus;
    }

    public void SetChargeDamageBonus(float bonus)
    {
        bonusChargeDamage = bonus;
    }

    public void SetChargeBurstSizeMultiplier(float sizeMultiplier)
    {
        chargeBurstSizeMultiplier = sizeMultiplier;
    }

    public float GetChargeBurstSizeMultiplier()
    {
        return chargeBurstSizeMultiplier;
    }

    public void SetChargeBurstStunDurationBonus(float bonus)
    {
        chargeBurstStunDurationBonus = bonus;
    }

    public float GetChargeBurstStunDurationBonus()
    {
        return chargeBurstStunDurationBonus;
    }

    public void SetChargeBurstDamageBonus(float bonus)
    {
        chargeBurstDamageBonus = bonus;
    }

    public float GetChargeBurstDamageBonus()
    {
        return chargeBurstDamageBonus;
    }

    public void DecreaseChargingTime(float percentageAmount)
    {
        // Shrinks the delay by a fraction, and the cuts compound. For example, 0.2 turns 1.0 into
        // 0.8, and a second call turns it into 0.64.
        chargingDelay -= chargingDelay * percentageAmount;
    }

    public void SetHatchetTreeExplosionParameters(int damage)
    {
        characterTransform.GetComponent<Lumberjack>().SetHatchetTreeExplosionParameters(damage);
    }
}
