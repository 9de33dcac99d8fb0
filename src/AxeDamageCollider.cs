/*
 * Resolves the axe swing's hits. An enemy gets a crit roll, status effects before and after the
 * stored damage, and the damage itself. A player object either has its bubble burst or, failing
 * that, has its tree cut with this swing's charge level, facing and bonus lumber.
 */
using UnityEngine;

public class AxeDamageCollider : WeaponDamageCollider
{
    /// <summary>
    /// Stays 1 until DefineTreeCutParameters is called.
    /// </summary>
    private int chargeLevel = 1;

    public int bonusLumber;

    public void DefineTreeCutParameters(int _chargeLevel)
    {
        chargeLevel = _chargeLevel;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemy = collision.GetComponent<Enemy>();
            bool isCrit;

            // The exact values 1 and 0 skip the random roll. Otherwise a float in [0,1] is
            // compared, so 0.3 crits about 30% of the time.
            if (critChance == 1)
            {
                isCrit = true;
            }
            else if (critChance == 0)
            {
                isCrit = false;
            }
            else
            {
                isCrit = Random.Range(0f, 1f) < critChance ? true : false;
            }

            TryToApplyStatus(enemy);

            enemy.DoDamageToEnemy(damage, knockbackStrength, transform.position, isCrit, weaponHitEffect, shouldHitEffectRotate);

            TryToApplyStatusAfterDamage(enemy);
        }
        else if (collision.CompareTag("PlayerObject"))
        {
            // A bubble takes precedence, and the return skips the tree lookup.
            if(collision.GetComponent<BeaverBubble>())
            {
                collision.GetComponent<BeaverBubble>().BurstBubble();
                return;
            }
            collision.GetComponent<LumberjackTree>().CutTree(chargeLevel, transform.eulerAngles.z, bonusLumber);
        }
    }
}
