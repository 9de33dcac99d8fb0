/*
 * Each dodge spawns a tornado at the player and passes it the damage and the player's crit chance.
 * ApplyFoodEffectToCharacter fixes the damage from baseDamage plus the rounded-up saved
 * SkillDamage buff share. The dodge skill argument is not read.
 */
using UnityEngine;

public class PastelDeVento : FoodRecipe
{
    /*
    * Dodging spawns a tornado around you that attacks enemies in range
    */ 

    public GameObject tornadoPrefab;
    public int baseDamage;
    int damage;

    public override void ApplyFoodEffectToCharacter()
    {
        damage = baseDamage + Mathf.CeilToInt(baseDamage * SaveStateManager.instance.LoadBuffInfo(StatName.SkillDamage));
    }

    public override void ReactToPlayerDodge(CharacterSkill dodgeSkill)
    {
        GameObject tornadoObject = Instantiate(tornadoPrefab, StageManager.instance.player.transform.position, Quaternion.identity);

        AttackWithDuration attackWithDuration = tornadoObject.GetComponent<AttackWithDuration>();

        attackWithDuration.DefineParameters(damage, 0, StageManager.instance.player.GetPlayerCritChance(), 1.5f);

    }
    
}
