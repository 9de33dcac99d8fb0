/*
 * Thrown vial that, on arrival, spawns a scaled explosion carrying the vial's damage, center bonus
 * and status effects, while its reaction collider passes vial skill bonuses to other skills it
 * touches.
 */
using System.Collections.Generic;
using UnityEngine;

public class VialProjectile : PlayerArchProjectile
{
    //Parameters
    private float explosionSizeMultiplier = 1.0f;

    //Status
    private List<StatusEffect> statusEffects = new List<StatusEffect>();
    private List<float> chancesToApplyStatus = new List<float>();
    private List<StatusEffect> afterDamageStatusEffects = new List<StatusEffect>();
    private List<float> chancesToApplyStatusAfterDamage = new List<float>();

    public VialReactionCollider reactionCollider;
    private float centerDamageBonus = 0f;
    public void SetStatusEffects(List<StatusEffect> weaponStatusEffects, List<float> statusEffectChances, List<StatusEffect> weaponAfterDamageStatusEffect, List<float> afterDamageStatusEffectChances)
    {
        statusEffects = weaponStatusEffects;
        chancesToApplyStatus = statusEffectChances;
        afterDamageStatusEffects = weaponAfterDamageStatusEffect;
        chancesToApplyStatusAfterDamage = afterDamageStatusEffectChances;
    }

    public void DefineVialParameters(float sizeBonus, float damageBonus, float _explosionSizeMultiplier, float maxSizeBonus, float maxDamageIncrease,
        float _centerDamageBonus)
    {
        explosionSizeMultiplier = _explosionSizeMultiplier;
        // Multiplies the current scale, so the destination marker shows the enlarged explosion
        // area; calling this twice compounds the scale.
        destinationIndicator.transform.localScale *= explosionSizeMultiplier;
        reactionCollider.DefineSkillBonuses(sizeBonus, damageBonus, maxSizeBonus, maxDamageIncrease);
        centerDamageBonus = _centerDamageBonus;
    }

    protected override void SpawnExplosion()
    {
        VialExplosionCollider vialExplosion = Instantiate(explosionPrefab, transform.position, Quaternion.identity).GetComponent<VialExplosionCollider>();
        // Attributes go first because SetCenterDamageCollider derives the center damage from the
        // explosion's damage.
        vialExplosion.SetAttributes(damage, knockback, critChance);
        vialExplosion.SetCenterDamageCollider(centerDamageBonus);

        vialExplosion.transform.localScale *= explosionSizeMultiplier;

        // Effect and chance lists are read by shared index, so each chance list must be at least
        // as long as its effect list.
        for (int i = 0; i < statusEffects.Count; i++)
        {
            vialExplosion.AddStatusEffect(statusEffects[i], chancesToApplyStatus[i], false);
        }

        for (int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            // The true flag marks these as effects applied after damage.
            vialExplosion.AddStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
        }
    }


}
