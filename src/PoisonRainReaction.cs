/*
 * A poison rain area whose DefineParameters override stores damage, knockback, crit, interval and
 * duration, and scales its indicator circle by the area multiplier. It also attaches a
 * per-instance poison debuff and starts the loop sound when hasLoopSound is set. Vial upgrades
 * scale it and raise its collider damage under capped, rounded-up rules.
 */
using UnityEngine;

public class PoisonRainReaction : DamageOverTimeAttack, IReactToVialSkill
{
    public PoisonDebuff poisonDebuff;    
    private float currentVialDamageIncrease;
    private float currentVialSizeIncrease;

    public override void DefineParameters(int _damage, float _knockback, float _critChance, float _duration, float areaMultiplier, float _damageIntervals)
    {
        damage = _damage;
        knockback = _knockback;
        critChance = _critChance;
        damageIntervals = _damageIntervals;
        duration = _duration;

        skillDamageCollider.SetAttributes(damage, knockback, critChance, true);

        // Only the indicator circle is scaled here, so an area multiplier of 2 doubles the
        // indicator without changing the object's own scale.
        circleIndicator.localScale = circleIndicator.localScale * areaMultiplier;

        // Poison is fixed at healthPercentageDamage 0.1 with a 1 s interval whatever the
        // arguments. Copying it leaves the serialized asset unchanged.
        this.poisonDebuff = Instantiate(this.poisonDebuff);
        this.poisonDebuff.healthPercentageDamage = 0.1f;
        this.poisonDebuff.damageInterval = 1f;

        this.skillDamageCollider.SetStatusEffect(poisonDebuff, 1);

        if(this.hasLoopSound)
        {
            this.soundEffectsManager.PlayLoopSound(this.sfxPath);
        }
    }

    public void IncreaseSkillSize(float sizeMultiplier, float maxSizeIncrease)
    {
        if (currentVialSizeIncrease >= maxSizeIncrease)
            return;

        transform.localScale = transform.localScale + (transform.localScale * sizeMultiplier);

        currentVialSizeIncrease += sizeMultiplier;
    }

    public void IncreaseSkillDamage(float damageMultiplier, float maxDamageIncrease)
    {
        if (currentVialDamageIncrease >= maxDamageIncrease)
            return;

        // Collider damage 5 with 0.1 gives 5 + ceil(0.5) = 6, while the damage field keeps its
        // original value.
        skillDamageCollider.UpdateDamage(skillDamageCollider.damage + Mathf.CeilToInt(skillDamageCollider.damage * damageMultiplier));

        currentVialDamageIncrease += damageMultiplier;
    }
}
