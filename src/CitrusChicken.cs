/*
 * Spawns a burning damage-over-time area at the player on every third weapon attack.
 * ApplyFoodEffectToCharacter resets the counter and fixes the damage once. It adds the saved
 * SkillDamage buff share of baseDamage to baseDamage.
 */
using UnityEngine;

public class CitrusChicken : FoodRecipe
{
    /*
    * Every 3 hits the player create an area that deals damage over time to enemies inside it. 
    */

    public GameObject burningAreaPrefab;
    public int baseDamage;

    int damage;
    int attackCounter;

    public override void ApplyFoodEffectToCharacter()
    {
        attackCounter = 0;
        // The buff share is rounded up, e.g. baseDamage 10 with a saved buff of 0.25 gives 10 +
        // ceil(2.5) = 13.
        damage = baseDamage + Mathf.CeilToInt(baseDamage * SaveStateManager.instance.LoadBuffInfo(StatName.SkillDamage));
    }

    public override void ReactToWeaponAttack()
    {
        base.ReactToWeaponAttack();

        attackCounter++;
        if(attackCounter >= 3)
        {
            // Resetting to zero makes the cycle repeat, so the 3rd, 6th, 9th attacks each spawn an
            // area.
            attackCounter = 0;

            GameObject burningAreaObject = Instantiate(burningAreaPrefab, StageManager.instance.player.transform.position, Quaternion.identity);
            DamageOverTimeAttack damageOverTimeAttackScript = burningAreaObject.GetComponent<DamageOverTimeAttack>();

            damageOverTimeAttackScript.DefineParameters(damage, 0, StageManager.instance.player.GetPlayerCritChance(), 3.2f, 1, 0.5f);

        }
    }
}
