/*
 * Blacksmith facility that fires an arcing projectile at a random point around itself each time a
 * weapon hit triggers it.
 */
using UnityEngine;

public class FurnaceFacility : BlacksmithFacility
{
    public Transform firingPoint;
    public float minRange;
    public float maxRange;

    //Attacks random locations around itself
    public override void SpawnAttack(int damage, float knockback, float critChance)
    {
        // A facility that is vanishing ignores triggers, so it neither plays the attack nor spawns
        // a projectile.
        if (isVanishing) return;

        animator.Play("Attack", 0, 0);
        PlayerArchProjectile projectile = Instantiate(attackPrefab, firingPoint.position, Quaternion.identity).GetComponent<PlayerArchProjectile>();
        // Damage is scaled by the facility's multiplier and rounded up: 10 at 1.2 gives 12.
        projectile.DefineProjectileParameters(Mathf.CeilToInt(damage * damageMultiplier), knockback, critChance);

        // A random direction is built from two random components, then the target is placed a
        // random distance between minRange and maxRange from the facility in that direction.
        float dirX = Random.Range(-1f, 1f);
        float dirY = Random.Range(-1f, 1f);
        float angle = Mathf.Atan2(dirX, dirY) * 180 / Mathf.PI;

        float distance = Random.Range(minRange, maxRange);

        Vector3 destination = new Vector3(transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * distance, transform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * distance, 0);

        projectile.DefineProjectileDestination(destination);

    }

    
}
