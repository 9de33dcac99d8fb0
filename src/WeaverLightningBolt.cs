/*
 * Lightning bolt that configures its damage collider, animation and optional stun when it is
 * spawned and given its parameters.
 */
using UnityEngine;

public class WeaverLightningBolt : MonoBehaviour
{
    public SkillDamageCollider skillDamageCollider;
    public GameObject damageEffect;
    public Animator animator;

    public StunDebuff stunDebuff;

    public void DefineParameters(int damage, float critChance, bool isSuperLightningBolt, bool shouldCauseStun, float _stunChance)
    {
        if (isSuperLightningBolt)
        {
            // A super bolt deals 1.5 times the damage rounded up with knockback 4, e.g. 18 becomes
            // 27; a normal bolt keeps the damage and uses knockback 2.
            skillDamageCollider.SetAttributes(damage + Mathf.CeilToInt(damage * 0.5f), 4, critChance, damageEffect);
            animator.Play("SuperLightning");
        }
        else
        {
            skillDamageCollider.SetAttributes(damage, 2, critChance, damageEffect);
        }

        // The stun debuff is attached only when Static Energy applies, using the chance passed in
        // by the caller.
        if (shouldCauseStun)
        {
            skillDamageCollider.SetStatusEffect(stunDebuff, _stunChance);
        }
    }

}
