/*
 * Decides what a dual-axe hit collider does when it touches a trigger. Enemies take status and
 * damage, and a kill can give the player the stored attack and movement speed buffs and add to the
 * legendary axes' kill count. Breakable events are broken. A player object such as a facility
 * fires its own attack and passes its augment to the blacksmith, and a forge mold can start making
 * a legendary weapon from the axes. Callers set the buffs and legendary state through the Define
 * methods and SetAsLegendary before any hits.
 */
using UnityEngine;

public class DualAxesDamageCollider : ForgedWeaponDamageCollider
{
    public bool isSecondThrowingAxe;

    private StatBuff attackSpeedBuff, movementSpeedBuff;
    private DualAxe dualAxes;
    private bool isLegendary;

    private void Awake()
    {
        // The player is cast with as, so this is null when the player is not a Blacksmith; the
        // facility and mold branches rely on it.
        blacksmith = StageManager.instance.player as Blacksmith;
    }

    public void SetAsLegendary(DualAxe axes)
    {
        dualAxes = axes;
        // The kill count later goes through dualAxes only when isLegendary is set, so
        // SetAsLegendary must receive the axes to count kills.
        isLegendary = true;
    }

    public void DefineAttackSpeedBuff(StatBuff buff)
    {
        attackSpeedBuff = buff;
    }

    public void DefineMovementSpeedBuff(StatBuff buff)
    {
        movementSpeedBuff = buff;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy _enemy = collision.GetComponent<Enemy>();
            // The crit roll short-circuits: a chance of exactly 1 always crits and 0 never does,
            // so no random draw is made. For example, 0.25 crits only when the draw is below 0.25.
            bool isCrit = critChance == 1 ? true : critChance == 0 ? false : Random.Range(0f, 1f) < critChance ? true : false;
            TryToApplyStatus(_enemy);
            _enemy.DoDamageToEnemy(damage, knockbackStrength, transform.position, isCrit, weaponHitEffect, shouldHitEffectRotate, skillID);

            // This is checked right after the damage call, so it is true whenever the enemy counts
            // as dead at that point.
            if (_enemy.IsEnemyDead())
            {
                if(attackSpeedBuff != null)
                {
                    StageManager.instance.player.ApplyStatusEffect(attackSpeedBuff);
                }

                if (movementSpeedBuff != null)
                {
                    StageManager.instance.player.ApplyStatusEffect(movementSpeedBuff);
                }

                if (isLegendary)
                {
                    dualAxes.IncreaseAmountOfEnemiesDefeated();
                }
            }
        }
        else if (collision.CompareTag("SpecialEvent"))
        {
            collision.GetComponent<StageBreakableEvent>().Break();
        }
        else if (collision.CompareTag("PlayerObject"))
        {
            BlacksmithFacility facility = collision.GetComponent<BlacksmithFacility>();

            if(facility != null)
            {
                facility.SpawnAttack(damage, knockbackStrength, critChance);
                blacksmith.ApplyElementalAugment(facility.augmentType);
            }

            // Stress-test swipes and the second thrown axe never start legendary forging; only a
            // normal swing or the first thrown axe can.
            if(isStressTest == false)
            {
                if (isSecondThrowingAxe == false)
                {
                    MythicalForgeMold mythicalForgeMold = collision.GetComponent<MythicalForgeMold>();

                    if (mythicalForgeMold != null)
                    {
                        // A thrown axe hands over the weapon held by the DualAxesThrowProjectile
                        // on its parent, and the parent throw object is destroyed once the mold
                        // starts.
                        if (isThrowingWeapon)
                        {
                            ForgeableWeapon throwingWeapon = transform.parent.GetComponent<DualAxesThrowProjectile>().GetWeapon();
                            // A weapon that is already legendary, or a mold that is already
                            // creating, is left as it is.
                            if (throwingWeapon.IsLegendaryWeapon() == false && mythicalForgeMold.isCreating == false)
                            {
                                mythicalForgeMold.StartCreatingLegendaryWeapon(throwingWeapon);

                                if (isThrowingWeapon)
                                {
                                    Destroy(transform.parent.gameObject);
                                }
                            }
                        }
                        else
                        {
                            // A held swing uses the blacksmith's current weapon instead, and
                            // nothing is destroyed.
                            ForgeableWeapon _weapon = blacksmith.GetCurrentWeapon();
                            if (_weapon.IsLegendaryWeapon() == false && mythicalForgeMold.isCreating == false)
                            {
                                mythicalForgeMold.StartCreatingLegendaryWeapon(_weapon);
                            }
                        }
                    }
                }
            }
        }
    }
}
