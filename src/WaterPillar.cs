/*
 * Forwards damage values to the pillar's collider; the two overloads differ only in whether a
 * damage effect object is passed along.
 */
using UnityEngine;

public class WaterPillar : MonoBehaviour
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
