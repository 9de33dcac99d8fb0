/*
 * One Broccammer swipe. It plays the animation for the given combo step and loads its damage
 * collider with the weapon's damage, knockback, crit chance and hit effect, plus a stun chance
 * when one is set.
 */
using UnityEngine;

public class BroccammerEffect : MonoBehaviour
{
    //For normal attacks only
    public WeaponDamageCollider damageCollider;
    public StunDebuff stunDebuff;

    Animator animator;
    int damage;
    float knockbackStrength;
    float critChance;
    GameObject weaponHitEffect;

    private void Awake()
    {
        // Cached in Awake, which runs during Instantiate, so DefineParameters can be called
        // straight after spawning.
        animator = GetComponent<Animator>();
    }
    public void DefineParameters(int currentAttackNumber, int weaponDamage, float weaponKnockback, float _critChance, GameObject _weaponHitEffect, float _stunChanceOnNormalAttack)
    {
        damage = weaponDamage;
        knockbackStrength = weaponKnockback;
        critChance = _critChance;
        weaponHitEffect = _weaponHitEffect;


        // Step 0 plays Swipe0 and step 1 plays Swipe1.
        animator.Play("Swipe" + currentAttackNumber.ToString());

        damageCollider.SetAttributes(damage, knockbackStrength, critChance, weaponHitEffect, true);

        if (_stunChanceOnNormalAttack > 0f)
        {
            // Each swipe gets its own fresh stun copy.
            damageCollider.AddStatusEffect(Instantiate(stunDebuff), _stunChanceOnNormalAttack, false);
        }
    }
}
