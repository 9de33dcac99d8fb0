/*
 * Every timeToSummon seconds, drops a lightning bolt at a random point within radius of the
 * player. ApplyFoodEffectToCharacter fixes the damage from baseDamage plus the rounded-up saved
 * SkillDamage buff share. Update resets elapsedTime after each strike.
 */
using UnityEngine;

public class GoatCurry : FoodRecipe
{
    /*
    * Create lightning strikes on random positions around player.
    */

    public GameObject lightningBoltPrefab;
    public int baseDamage;

    public float radius;

    float elapsedTime;
    public float timeToSummon;

    int damage;

    public override void ApplyFoodEffectToCharacter()
    {
        damage = baseDamage + Mathf.CeilToInt(baseDamage * SaveStateManager.instance.LoadBuffInfo(StatName.SkillDamage));
    }

    public override void ProcessFoodRecipeUpdate()
    {
        base.ProcessFoodRecipeUpdate();

        elapsedTime += Time.deltaTime;

        // The test is strictly greater-than, so with timeToSummon 2 the strike comes on the first
        // frame after two full seconds.
        if(elapsedTime > timeToSummon)
        {
            elapsedTime = 0;

            // insideUnitCircle samples the whole disc, not just its edge, so a bolt can land right
            // beside the player.
            Vector2 positionOffset = Random.insideUnitCircle * radius;
            Vector3 randomPos = StageManager.instance.player.transform.position + new Vector3(positionOffset.x, positionOffset.y, 0);

            GameObject lightningBolt = Instantiate(lightningBoltPrefab, randomPos, Quaternion.identity);
            lightningBolt.GetComponent<WeaverLightningBolt>().DefineParameters(damage, StageManager.instance.player.GetPlayerCritChance(), true, true, 0.5f);
        }
    }



}
