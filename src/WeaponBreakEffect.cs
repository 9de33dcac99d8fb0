/*
 * Sets up a weapon-break effect. Its damage collider gets damage, knockback and crit chance, a
 * healing collectable may drop near it, and the circle indicator shows when damage is requested.
 * Collectables come from the CollectablesManager pool by prefab name; a new instance is created
 * and added to the pool only when the pool returns none.
 */
using UnityEngine;

public class WeaponBreakEffect : MonoBehaviour
{
    public SkillDamageCollider skillDamageCollider;
    public GameObject healingCollectable;
    public GameObject circleIndicator;

    public void DefineParameters(int damage, float knockbackStrength, float critChance, float chanceToDropHealing, bool shouldDealDamage)
    {
        // The collider gets its attributes even when shouldDealDamage is false; only the indicator
        // depends on that flag.
        skillDamageCollider.SetAttributes(damage, knockbackStrength, critChance, true);

        // A roll below chanceToDropHealing drops, so 0 never drops and 0.3 drops on about three
        // rolls in ten.
        if (Random.Range(0f, 1f) < chanceToDropHealing)
        {
            GameObject newCollectable = CollectablesManager.instance.GetCollectableFromPool(healingCollectable.name);

            if (newCollectable == null)
            {
                newCollectable = Instantiate(healingCollectable, transform.position, Quaternion.identity);
                CollectablesManager.instance.AddCollectableToPool(newCollectable);
            }
            else
            {
                newCollectable.transform.position = transform.position;
                newCollectable.SetActive(true);
            }

            // The launch target is offset up to 0.4 on each axis, e.g. offsets 0.2 and -0.1 aim at
            // position plus (0.2, -0.1, 0).
            float projectileRandomDirectionY = Random.Range(-0.4f, 0.4f);
            float projectileRandomDirectionX = Random.Range(-0.4f, 0.4f);
            Vector3 randomDirection = new Vector3(projectileRandomDirectionX, projectileRandomDirectionY, 0f);
            Vector3 collectibleTargetPosition = transform.position + randomDirection;
            newCollectable.GetComponent<Collectable>().LaunchProjectile(collectibleTargetPosition);
        }

        if (shouldDealDamage)
        {
            circleIndicator.SetActive(true);
        }
    }
}
