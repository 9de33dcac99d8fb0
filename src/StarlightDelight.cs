/*
 * On each weapon attack, rolls a chance to drop a falling star near the player that deals triple
 * weapon damage.
 */
using UnityEngine;

public class StarlightDelight : FoodRecipe
{
    /*
    * Attacks have a chance to summon a falling star near the player that deals triple weapon damage.
    */

    public GameObject fallingStarAttackPrefab;
    public float chanceToSpawn;
    public float spawnRange;

    public override void ReactToWeaponAttack()
    {
        base.ReactToWeaponAttack();

        float rand = Random.Range(0, 1f);
        // The x and y offsets come from two separate insideUnitCircle samples, so the point lies
        // within a square of half-width spawnRange, not a disc. It is computed even when no star
        // spawns.
        Vector2 spawnPosition = new Vector2(StageManager.instance.player.transform.position.x + Random.insideUnitCircle.x * spawnRange,
            StageManager.instance.player.transform.position.y + Random.insideUnitCircle.y * spawnRange);

        // rand is uniform in [0,1], so with chanceToSpawn 0.2 about one attack in five spawns a
        // star.
        if(rand < chanceToSpawn)
        {
            GameObject fallingStar = Instantiate(fallingStarAttackPrefab, spawnPosition, Quaternion.identity);
            fallingStar.GetComponent<BurstAttack>().DefineParameters(StageManager.instance.player.GetPlayerWeaponDamage(false) * 3, 0, StageManager.instance.player.GetPlayerCritChance());
        }
    }
}
