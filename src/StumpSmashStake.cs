/*
 * Passes damage values to the stake's collider and, when the flag is true, switches the animator
 * to the StakeArea state.
 */
using UnityEngine;

public class StumpSmashStake : MonoBehaviour
{
    public SkillDamageCollider skillDamageCollider;

    public Animator animator;

    public void DefineParameters(int damage, float knockbackStrength, float critChance, GameObject damageEffect, bool _isMaxLevel)
    {
        skillDamageCollider.SetAttributes(damage, knockbackStrength, critChance, damageEffect, true);
        if (_isMaxLevel)
        {
            animator.Play("StakeArea");
        }
    }
}
