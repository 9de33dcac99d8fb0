/*
 * Holds the damage collider of one summoned pillar. The two overloads forward damage, knockback
 * and crit to it, one of them with a hit effect.
 */
using UnityEngine;

public class HolyPillar : MonoBehaviour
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
