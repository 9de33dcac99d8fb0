/*
 * Forwards damage, knockback and crit chance to its SkillDamageCollider, with or without a
 * hit-effect object; it has no timing of its own.
 */
using UnityEngine;

public class BurstAttack : MonoBehaviour
{
    public SkillDamageCollider skillDamageCollider;

    public void DefineParameters(int damage, float knockbackStrength, float critChance, GameObject damageEffect)
    {
        skillDamageCollider.SetAttributes(damage, knockbackStrength, critChance, damageEffect, true);
    }

    public void DefineParameters(int damage, float knockbackStrength, float critChance)
    {
        skillDamageCollider.SetAttributes(damage, knockbackStrength, critChance, true);
    }
}
