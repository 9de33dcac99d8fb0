/*
 * Sets up one spike. DefineParameters stores damage, crit chance and size, passes damage,
 * knockback and crit chance to the damage collider, and picks an animation from the elemental
 * augment. Water also gives the collider a freeze effect. Any augment other than Fire, Wind or
 * Water plays no animation from here.
 */
using UnityEngine;

public class ClaymoreStressTestSpike : MonoBehaviour
{
    public Animator animator;
    public SkillDamageCollider damageCollider;
    public FreezeDebuff freezeDebuff;
    public GameObject magmaPoolPrefab;

    private void SpawnMagmaPool()
    {
        GameObject newMagmaPool = Instantiate(magmaPoolPrefab, transform.position, Quaternion.identity);
        DamageOverTimeAttack magmaAttack = newMagmaPool.GetComponent<DamageOverTimeAttack>();
        // The pool deals half the spike's damage with integer division, so 25 becomes 12. The
        // pool's size follows the spike's sizeMultiplier.
        magmaAttack.DefineParameters(damage / 2, 0, critChance, 4, sizeMultiplier, 0.5f);
    }

    private int damage;
    private float critChance;
    
    private float sizeMultiplier;
    
    public void DefineParameters(int _damage, float knockback, float _critChance, ElementalAugmentType augmentType, float _sizeMultiplier)
    {
        damage = _damage;
        critChance = _critChance;
        sizeMultiplier = _sizeMultiplier;
        // The collider gets its stats before any animation starts, so the augment branch only adds
        // visuals and status effects.
        damageCollider.SetAttributes(damage, knockback, critChance, true);
        switch (augmentType)
        {
            case ElementalAugmentType.Fire:
                animator.Play("Fire");
                break;
            case ElementalAugmentType.Wind:
                animator.Play("Wind");
                break;
            case ElementalAugmentType.Water:
                animator.Play("Water");
                // The freeze effect is instantiated as a copy, so each spike's collider holds its
                // own status object and not the shared asset.
                damageCollider.SetStatusEffect(Instantiate(freezeDebuff));
                break;
        }
    }
}
