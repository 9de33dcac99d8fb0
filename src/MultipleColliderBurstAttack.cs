/*
 * Like the single-collider burst, but applies the same damage, knockback, crit chance and optional
 * effect to every SkillDamageCollider in its list. An empty list does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultipleColliderBurstAttack : MonoBehaviour
{
    public List<SkillDamageCollider> colliders = new List<SkillDamageCollider>();

    public void DefineParameters(int damage, float knockbackStrength, float critChance, GameObject damageEffect)
    {
        for (int i = 0; i < colliders.Count; i++)
            colliders[i].SetAttributes(damage, knockbackStrength, critChance, damageEffect, true);
    }

    public void DefineParameters(int damage, float knockbackStrength, float critChance)
    {
        for (int i = 0; i < colliders.Count; i++)
            colliders[i].SetAttributes(damage, knockbackStrength, critChance, true);
    }
}
