/*
 * Sets a charge burst's animation from the charge level. A powered-up burst also gets effects by
 * level: charge 2 stuns, charge 3 deals damage, and charge 4 does both. Other levels and unpowered
 * bursts change only animator parameters.
 */
using UnityEngine;

public class AxeChargeBurst : MonoBehaviour
{
    public Animator animator;
    public StunDebuff stunDebuff;
    public SkillDamageCollider skillDamageCollider;
    public GameObject damageEffect;

    public void DefineParameters(int chargeLevel, int damage, float stunDurationBonus, bool isPoweredUp)
    {
        animator.SetFloat("chargeLevel", chargeLevel);

        if (isPoweredUp)
        {
            animator.SetFloat("PowerUp", 1);

            if (chargeLevel == 2)
            {
                // A copy of the stun template lasts 2 seconds plus the bonus and is applied with
                // chance 1.
                StunDebuff newStunDebuff = Instantiate(stunDebuff);
                newStunDebuff.hasDuration = true;
                newStunDebuff.effectDuration = 2 + stunDurationBonus;
                skillDamageCollider.SetStatusEffect(newStunDebuff, 1f, false);
            }
            else if (chargeLevel == 3)
            {
                // Damage is set with no knockback and no crit chance.
                skillDamageCollider.SetAttributes(damage, 0f, 0f, damageEffect, true);   
            }
            else if (chargeLevel == 4)
            {
                StunDebuff newStunDebuff = Instantiate(stunDebuff);
                newStunDebuff.hasDuration = true;
                newStunDebuff.effectDuration = 2 + stunDurationBonus;
                skillDamageCollider.SetStatusEffect(newStunDebuff, 1f, false);
                skillDamageCollider.SetAttributes(damage, 0f, 0f, damageEffect, true);
            }
        }
        else
        {
            animator.SetFloat("PowerUp", 0);
        }
    }
}
