/*
 * Straight-flying projectile that carries a configured SkillDamageCollider. Call DefineParameters
 * after spawning to set its damage, debuffs, size and piercing. It then moves along its own right
 * axis and is destroyed on its first enemy hit unless piercing is on.
 */
using UnityEngine;

public class IcingthrowerProjectile : MonoBehaviour
{
    public float movingSpeed;

    [SerializeField] private int damage;
    [SerializeField] private float critChance;
    [SerializeField] private float knockbackStrength;
    public SkillDamageCollider skillDamageCollider;
    public Rigidbody2D rigidBody;
    private GameObject weaponHitEffect;
    private bool isPierceActivated;

    public void DefineParameters(int _damage, float _knockbackStrength, float _critChance, StatusEffect _frostedDebuff,
        FreezeDebuff freezeDebuff, GameObject _weaponHitEffect, bool _isPierceActivated, bool shouldCauseFreeze, float freezeChance,
        bool isSizeIncreased)
    {
        damage = _damage;
        knockbackStrength = _knockbackStrength;
        critChance = _critChance;
        weaponHitEffect = _weaponHitEffect;
        isPierceActivated = _isPierceActivated;

        // Doubles whatever scale the object has now, so a second call with this flag would make it
        // four times as large.
        if (isSizeIncreased)
        {
            transform.localScale = transform.localScale * 2;
        }

        skillDamageCollider.SetAttributes(damage, knockbackStrength, critChance, weaponHitEffect, true);
        // The frosted debuff is always attached with chance 1; freezing is added only when
        // shouldCauseFreeze is set.
        skillDamageCollider.SetStatusEffect(_frostedDebuff, 1f);

        if (shouldCauseFreeze)
        {
            skillDamageCollider.SetStatusEffect(freezeDebuff, freezeChance);
            skillDamageCollider.SetStatusEffect(freezeDebuff, freezeChance);
        }
    }

    private void FixedUpdate()
    {
        // Velocity is reset every physics step from transform.right, so the spawn rotation alone
        // sets the flight direction.
        rigidBody.velocity = movingSpeed * transform.right;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy") && !isPierceActivated)
        {
            Destroy(gameObject);
        }
    }
}
