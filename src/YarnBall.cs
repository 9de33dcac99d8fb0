/*
 * Yarn ball weapon that holds the upgrade state for its projectiles. Each attack spawns one
 * YarnBallProjectile aimed along the attack direction. It copies in the current bounce count, the
 * damage-per-bounce rules, the explosion settings and the status effects. Level-ups and the yarn
 * weapon skills change these fields, and the changes apply only to projectiles spawned afterwards.
 */
using UnityEngine;

public class YarnBall : Weapon
{
    public float projectileSpeed;
    public int bouncingTimes = 1;
    public float radiusToCheckNextTarget = 4;

    private bool explosionActivated = false;
    private bool damageIncreasesEveryBounce = false;
    private bool damageReducesEveryBounce = true;
    private int attackCount = 0;
    private float explosionSizeMultiplier = 1;
    private bool isShadowYarn = false;
    private float shadowYarnDamageBonus = 0;

    /// <summary>
    /// Damage ramp used from level 6. Each bounce adds 15 percent of base damage until a total of
    /// 1.5, that is 150 percent, has been added.
    /// </summary>
    private float maxDamageIncreaseBonus = 1.5f;
    private float damageBonusPerBounce = 0.15f;

    public override void PerformWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform)
    {
        // Converts the direction to a Z angle in degrees, e.g. (1,1) gives 45.
        SpawnProjectile(position, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);

        FoodSystemManager.instance.ReactToWeaponAttack();

        isInCooldown = true;
    }

    private void SpawnProjectile(Vector3 position, float angle)
    {
        YarnBallProjectile yarnBallProjectile = Instantiate(weaponEffect, position, Quaternion.identity).GetComponent<YarnBallProjectile>();

        yarnBallProjectile.transform.eulerAngles = new Vector3(0, 0, angle);

        // Crit chance is read from the character stats at spawn time, so later stat changes do not
        // affect projectiles already in flight.
        float currentCritChance = characterStats.critChance;

        yarnBallProjectile.DefineParameters(projectileSpeed, weaponDamage, weaponKnockback, currentCritChance, weaponHitEffect, shouldHitEffectRotate,
            bouncingTimes, radiusToCheckNextTarget, damageReducesEveryBounce, explosionActivated, damageIncreasesEveryBounce,
            explosionSizeMultiplier, isShadowYarn, shadowYarnDamageBonus, damageBonusPerBounce, maxDamageIncreaseBonus);

        // statusEffects and chancesToApplyStatus are read by the same index, so both lists must
        // have equal length; the same holds for the after-damage pair.
        for (int i = 0; i < statusEffects.Count; i++)
        {
            yarnBallProjectile.AddStatusEffect(statusEffects[i], chancesToApplyStatus[i]);
        }

        for (int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            yarnBallProjectile.AddStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
        }
    }

    public override void IncreaseWeaponLevel()
    {
        // At max level nothing changes. Otherwise the level rises first, and the switch then
        // applies the perk of the new level.
        if (weaponLevel == maxLevel)
        {
            return;
        }

        weaponLevel++;

        switch (weaponLevel)
        {
            case 2:
                // Level 2 adds three bounces, so the default of 1 becomes 4.
                bouncingTimes += 3;
                break;

            case 3:
                // From level 3 onward, damage no longer halves on each bounce.
                damageReducesEveryBounce = false;
                break;

            case 4:
                // Enhance Yarn Tie Today So It Explodes at the End of Its Path
                explosionActivated = true;
                break;

            case 5:
                // +5 Max Creatures Hit
                bouncingTimes += 5;
                break;

            case 6:
                // +10 Max Creatures Hit
                bouncingTimes += 10;

                // Level 6 also starts the per-bounce damage ramp.
                damageIncreasesEveryBounce = true;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Adds to the bounce count rather than setting it, so it stacks with the level bonuses.
    /// </summary>
    public void IncreaseBounceAmount(int amount)
    {
        bouncingTimes += amount;
    }

    public void SetElectricBurstSizeMultiplier(float sizeMultiplier)
    {
        explosionSizeMultiplier = sizeMultiplier;
    }

    public void SetShadowYarnDamageBonus(float bonus)
    {
        isShadowYarn = true;
        shadowYarnDamageBonus = bonus;
    }

}
