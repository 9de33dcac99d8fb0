/*
 * Every time the player is hurt, spawns an electric impact at the player's position. Its damage
 * collider gets a damage value fixed on application from baseDamage plus the rounded-up saved
 * SkillDamage buff share.
 */
using UnityEngine;

public class ZappingCoulis : FoodRecipe
{
    /*
    * Hurting create an discharge that deals lightning damage to nearby enemies.
    */ 

    public GameObject lightningImpactPrefab;
    public int baseDamage;
    int damage;

    public override void ApplyFoodEffectToCharacter()
    {
        damage = baseDamage + Mathf.CeilToInt(baseDamage * SaveStateManager.instance.LoadBuffInfo(StatName.SkillDamage));
    }

    public override void ReactToPlayerHurt()
    {
        GameObject lightningImpactObject = Instantiate(lightningImpactPrefab, StageManager.instance.player.transform.position, Quaternion.identity);
        ElectricImpact electricImpactScript = lightningImpactObject.GetComponent<ElectricImpact>();

        electricImpactScript.skillDamageCollider.SetAttributes(damage, 3, StageManager.instance.player.GetPlayerCritChance(), true);
    }
}
