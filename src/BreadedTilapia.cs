/*
 * Spawns a half-size explosion at the enemy on a critical hit, at most once per second.
 * ReactToCriticalHit sets the cooldown flag after spawning, and ProcessFoodRecipeUpdate counts it
 * down, clearing the flag once more than one second has passed.
 */
using UnityEngine;

public class BreadedTilapia : FoodRecipe
{
    public GameObject explosionPrefab;
    float elapsedTime;
    bool isInCooldown;

    public override void ProcessFoodRecipeUpdate()
    {
        if(isInCooldown)
        {
            elapsedTime += Time.deltaTime;

            if(elapsedTime > 1)
            {
                elapsedTime = 0;
                isInCooldown = false;
            }
        }
    }

    public override void ReactToCriticalHit(Enemy enemy)
    {
        if(!isInCooldown)
        {
            GameObject skillObject = Instantiate(explosionPrefab, enemy.transform.position, Quaternion.identity);
            SkillDamageCollider skillDamageCollider = skillObject.GetComponent<SkillDamageCollider>();

            skillDamageCollider.SetAttributes(StageManager.instance.player.GetPlayerWeaponDamage(false), 0.5f, StageManager.instance.player.GetPlayerCritChance(), true);
            // Scaling the spawned object's transform by 0.5 shrinks its visuals and its colliders
            // together.
            skillObject.transform.localScale *= 0.5f;

            isInCooldown = true;
        }
    }
}
