/*
 * Sets up one claymore swing. Awake caches the Animator, which DefineParameters needs.
 * DefineParameters plays the swing animation named by the attack number, gives the damage collider
 * its stats and hit effect, and sends the elemental augment as a number to both the animator and
 * the swoosh sound.
 */
using FMODUnity;
using UnityEngine;

public class ClaymoreSwipe : MonoBehaviour
{
    public WeaponDamageCollider damageCollider;
    public SoundEffectsManager soundEffectsManager;
    
    private Animator animator;
    private int damage;
    
    private float knockbackStrength;
    
    private float critChance;
    
    private GameObject weaponHitEffect;
    
    private void Awake()
    {
        // DefineParameters uses this cached animator, so it must not run before Awake.
        animator = GetComponent<Animator>();
    }
    
    public void DefineParameters(int currentAttackNumber, int weaponDamage, float weaponKnockback, float _critChance, GameObject _weaponHitEffect, ElementalAugmentType augmentType)
    {
        damage = weaponDamage;
        knockbackStrength = weaponKnockback;
        critChance = _critChance;
        weaponHitEffect = _weaponHitEffect;
        // The state name is built from the attack number, so attack 2 plays "Swipe2". A missing
        // state name means no matching animation plays.
        animator.Play("Swipe" + currentAttackNumber);
        damageCollider.SetAttributes(damage, knockbackStrength, critChance, weaponHitEffect, true);
        animator.SetFloat("augmentType", (float)augmentType);
        // The same augment enum value drives the sound's Element parameter and the animator's
        // augmentType float, which keeps the sound and visuals in step.
        soundEffectsManager.PlaySoundWithParameter("event:/SFX/Player/Hanvilton/Claymore_Swoosh", "Element", (float)augmentType);
    }
}
