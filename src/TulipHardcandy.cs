/*
 * Each block spawns an energy burst at the player whose damage collider deals twice the weapon
 * damage.
 */
using UnityEngine;

public class TulipHardcandy : FoodRecipe
{
    /*
    * Dealing with block creates a burst of energy.
    */ 

    public GameObject burstPrefab;

    public override void ReactToPlayerBlock()
    {
        GameObject energyBurst = Instantiate(burstPrefab, StageManager.instance.player.transform.position, Quaternion.identity);
        BurstAttack energyBurstScript = energyBurst.GetComponent<BurstAttack>();

        // Doubles the weapon damage and rounds up to a whole number for the collider.
        int weaponDamage = Mathf.CeilToInt(StageManager.instance.player.GetPlayerWeaponDamage(false) * 2f);
        energyBurstScript.skillDamageCollider.SetAttributes(weaponDamage, 3, StageManager.instance.player.GetPlayerCritChance(), true);
    }
}
