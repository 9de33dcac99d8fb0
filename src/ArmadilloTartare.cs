/*
 * Repeatedly summons an armadillo horde at the player's position on a timer, giving it damage
 * worked out once when the food effect is applied.
 */
using UnityEngine;

public class ArmadilloTartare : FoodRecipe
{
    public GameObject armadilloHordePrefab;

    public int baseDamage; //Damage is calculated by base * (1 + bonus dmg %)

    public float timeToSummon;
    private float elapsedTime;

    private int damage;

    public override void ApplyFoodEffectToCharacter()
    {
        // The bonus part is rounded up on its own before it is added; e.g. baseDamage 10 with a
        // loaded SkillDamage of 0.25 gives 10 + ceil(2.5) = 13.
        damage = baseDamage + Mathf.CeilToInt(baseDamage * SaveStateManager.instance.LoadBuffInfo(StatName.SkillDamage));
    }

    public override void ProcessFoodRecipeUpdate()
    {
        base.ProcessFoodRecipeUpdate();

        elapsedTime += Time.deltaTime;

        if(elapsedTime > timeToSummon)
        {
            elapsedTime = 0;
            ArmadilloGangSummon horde = Instantiate(armadilloHordePrefab, StageManager.instance.player.transform.position, Quaternion.identity).GetComponent<ArmadilloGangSummon>();

            // Uses the cached damage, which stays 0 if ApplyFoodEffectToCharacter never ran; the
            // crit chance is read fresh from the player on each summon.
            horde.SetAttributes(damage, 0, StageManager.instance.player.GetPlayerCritChance(), true);
        }
    }
}
