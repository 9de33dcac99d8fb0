/*
 * Every timeToBurst seconds, spawns a smoke burst at the player that damages and poisons nearby
 * enemies. ApplyFoodEffectToCharacter fixes the burst damage from baseBurstDamage plus the
 * rounded-up saved SkillDamage buff share.
 */
using UnityEngine;

public class GrilledMushroom : FoodRecipe
{
    /*
    * Every X seconds create a burst of smoke that Poisons enemies near you.
    */

    public GameObject smokeBurstPrefab;
    public PoisonDebuff poisonDebuff;
    public int baseBurstDamage;

    //Time to burst
    public float timeToBurst;
    float elapsedTime;

    int burstDamage;

    public override void ApplyFoodEffectToCharacter()
    {
        // Example: baseBurstDamage 8 with a saved buff of 0.1 gives 8 + ceil(0.8) = 9.
        burstDamage = baseBurstDamage + Mathf.CeilToInt(baseBurstDamage * SaveStateManager.instance.LoadBuffInfo(StatName.SkillDamage));
    }
    public override void ProcessFoodRecipeUpdate()
    {
        base.ProcessFoodRecipeUpdate();

        elapsedTime += Time.deltaTime;

        if(elapsedTime > timeToBurst)
        {
            elapsedTime = 0;

            GameObject burstAttackObject = Instantiate(smokeBurstPrefab, StageManager.instance.player.transform.position, Quaternion.identity);
            BurstAttack burstAttackScript = burstAttackObject.GetComponent<BurstAttack>();

            //Set attack parameters
            burstAttackScript.skillDamageCollider.SetAttributes(burstDamage, 3, StageManager.instance.player.GetPlayerCritChance(), true);
            // A fresh poison copy for every burst keeps bursts from sharing one debuff object.
            burstAttackScript.skillDamageCollider.SetStatusEffect(Instantiate(poisonDebuff), 1, false);
        }
    }
}
