/*
 * Trigger used during the Fisherman's dash: when it touches an object tagged PlayerObject that has
 * a FishingBobber, it passes on the Luring Movement bonuses and ripple damage. The setters must
 * run first; with both values left at zero, contact does nothing.
 */
using UnityEngine;

public class FishermanDashCollider : MonoBehaviour
{
    float luringMovementDamageBonus, luringMovementOutcomeBonus;
    int rippleDamage;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerObject")) {
            FishingBobber fishingBobber = collision.GetComponent<FishingBobber>();
            if (fishingBobber != null) {
                // The outcome bonus is sent only together with a positive damage bonus, so an
                // outcome bonus set on its own has no effect.
                if (luringMovementDamageBonus > 0.0f) {
                    fishingBobber.ReactToLuringMovement(luringMovementDamageBonus, luringMovementOutcomeBonus);
                }
                if (rippleDamage > 0) {
                    fishingBobber.SpawnWaterRipple(rippleDamage);
                }
            }
        }
    }

    public void SetLuringMovementDamageBonus(float amount)
    {
        luringMovementDamageBonus = amount;
    }

    public void SetLuringMovementOutcomeBonus(float amount)
    {
        luringMovementOutcomeBonus = amount;
    }

    public void SetRippleDamage(int damage)
    {
        rippleDamage = damage;
    }
}
