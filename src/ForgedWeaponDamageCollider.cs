/*
 * Handles what a forged weapon's hitbox touches. Enemies take damage with a critical roll, plus
 * status effects before and after the hit. Breakable stage events are broken. Touching a
 * blacksmith facility makes it attack with this hit's stats and passes its elemental augment to
 * the blacksmith. Touching a mythical forge mold hands a non-legendary weapon, thrown or equipped,
 * to the mold to become legendary.
 */
using UnityEngine;

public class ForgedWeaponDamageCollider : WeaponDamageCollider
{
    public bool isThrowingWeapon;
    public bool isStressTest;
    public ForgeableWeaponType weaponType;

    protected Blacksmith blacksmith;

    private void Awake()
    {
        blacksmith = StageManager.instance.player as Blacksmith;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy hitEnemy = collision.GetComponent<Enemy>();

            bool criticalHappens;
            // A chance of exactly 1 or 0 is decided without the enemy's extra critical chance, so
            // guaranteed and disabled crits stay fixed. Otherwise, a base of 0.2 against an enemy
            // adding 0.1 crits 30% of the time.
            if (critChance == 1)
            {
                criticalHappens = true;
            }
            else if (critChance == 0)
            {
                criticalHappens = false;
            }
            else
            {
                float finalCritChance = critChance + hitEnemy.GetExtraChanceToReceiveCritical();
                criticalHappens = Random.Range(0, 1f) < finalCritChance;
            }
            

            // Status effects are split around the damage call, so some apply before the hit
            // resolves and others only after it.
            TryToApplyStatus(hitEnemy);

            hitEnemy.DoDamageToEnemy(damage, knockbackStrength, transform.position, criticalHappens, weaponHitEffect, shouldHitEffectRotate, skillID, false, false);

            TryToApplyStatusAfterDamage(hitEnemy);
        }
        else if (collision.CompareTag("SpecialEvent"))
        {
            collision.GetComponent<StageBreakableEvent>().Break();
        }
        else if (collision.CompareTag("PlayerObject"))
        {
            BlacksmithFacility blacksmithFacility = collision.GetComponent<BlacksmithFacility>();
            if (blacksmithFacility != null)
            {
                // The facility attacks using this hit's damage, knockback and crit chance. The
                // blacksmith then takes on the facility's augment type.
                blacksmithFacility.SpawnAttack(damage, knockbackStrength, critChance);

                blacksmith.ApplyElementalAugment(blacksmithFacility.augmentType);
            }

            // Stress-test colliders can trigger facilities but never feed a weapon to a mold.
            if (isStressTest)
                return;

            MythicalForgeMold mythicalForgeMold = collision.GetComponent<MythicalForgeMold>();
            if(mythicalForgeMold != null)
            {
                if(isThrowingWeapon)
                {
                    ForgeableWeapon throwableWeapon = null;
                    // Finds the actual weapon behind a thrown object. Dual axes keep their throw
                    // component on the parent transform, while spear and claymore keep it on this
                    // object.
                    switch (weaponType)
                    {
                        case ForgeableWeaponType.DualAxes:
                            throwableWeapon = transform.parent.GetComponent<DualAxesThrowProjectile>().GetWeapon();
                            break;
                        case ForgeableWeaponType.Spear:
                            throwableWeapon = transform.GetComponent<SpearWeaponThrow>().GetWeapon();
                            break;
                        case ForgeableWeaponType.Claymore:
                            throwableWeapon = transform.GetComponent<ClaymoreWeaponThrow>().GetWeapon();
                            break;
                    }

                    // Only a weapon that isn't yet legendary, and only a mold that is idle, starts
                    // a forge. The thrown projectile is then destroyed, because the mold now holds
                    // the weapon.
                    if(!throwableWeapon.IsLegendaryWeapon() && !mythicalForgeMold.isCreating)
                    {
                        mythicalForgeMold.StartCreatingLegendaryWeapon(throwableWeapon);
                        if(isThrowingWeapon)
                            Destroy(gameObject);
                    }
                }
                else
                {
                    // A melee hit hands over the weapon the blacksmith currently has equipped.
                    ForgeableWeapon currentWeapon = blacksmith.GetCurrentWeapon();
                    if (!currentWeapon.IsLegendaryWeapon() && !mythicalForgeMold.isCreating)
                    {
                        mythicalForgeMold.StartCreatingLegendaryWeapon(currentWeapon);
                    }
                }

            }
        }
    }
}
