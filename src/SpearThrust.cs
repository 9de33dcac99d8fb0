/*
 * Sets up one spear thrust effect. It gives the main damage collider its damage. Once unlocked, it
 * also sets up a point collider with extra damage. Only the main thrust triggers the food system.
 * An optional slow debuff is added, and the augment goes to the animator and the sound.
 */
using UnityEngine;

public class SpearThrust : MonoBehaviour
{
    public Animator animator;
    public ForgedWeaponDamageCollider damageCollider;
    public ForgedWeaponDamageCollider pointCollider;
    public SlowDebuff slowDebuff;
    public SoundEffectsManager soundEffectsManager;

    public void DefineParameters(bool isPointColliderUnlocked, float pointColliderDamageBonus, int damage, float knockback, float critChance, GameObject weaponHitEffect, bool shouldHitEffectRotate, ElementalAugmentType augment, bool isAdditionalThrust, bool shouldCauseSlow, float slowChance)
    {
        damageCollider.SetAttributes(damage, knockback, critChance, weaponHitEffect, shouldHitEffectRotate);
        if (isPointColliderUnlocked)
        {
            // The point collider adds the bonus, rounded up: 15 damage with a bonus of 0.5 gives
            // 15 + ceil(7.5) = 23.
            pointCollider.SetAttributes(damage + Mathf.CeilToInt(damage * pointColliderDamageBonus), knockback, critChance, weaponHitEffect, shouldHitEffectRotate);
            animator.Play("PointColliderActive");
        }

        // Legendary extra thrusts pass true here, so one attack triggers the food reaction only
        // once.
        if (!isAdditionalThrust)
        {
            FoodSystemManager.instance.ReactToWeaponAttack();
        }

        if (shouldCauseSlow)
        {
            // The slow debuff is copied before it is set to 3 seconds with a 0.3 multiplier, so
            // the shared asset stays unchanged. It is then added to the main collider with
            // slowChance.
            slowDebuff = Instantiate(slowDebuff);
            slowDebuff.hasDuration = true;
            slowDebuff.effectDuration = 3f;
            slowDebuff.slowMultiplier = 0.3f;
            damageCollider.AddStatusEffect(slowDebuff, slowChance, false);
        }

        animator.SetFloat("augmentType", (int)augment);
        soundEffectsManager.PlaySoundWithParameter("event:/SFX/Player/Hanvilton/Spear_Thrust", "Element", (int)augment);

    }
}
