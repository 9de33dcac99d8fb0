using UnityEngine;

public class Caviar : FoodRecipe
{
    /*
    * Chance for gold dropped by enemies to be increased by a multiplier
    */

    public float chanceToApply;
    public float goldMultiplier;

    public override void ApplyFoodEffectToDroppedGold(GoldCollectable goldCollectable)
    {
        float randomRange = Random.Range(0, 1f);

        // applies with probability chanceToApply, so 0 never applies and 1 or more always does.
        if (randomRange < chanceToApply)
        {
            // Adds the multiplied amount on top, rounded up. For example, 10 gold with multiplier
            // 0.5 becomes 10 + 5 = 15.
            goldCollectable.goldAmount += Mathf.CeilToInt(goldCollectable.goldAmount * goldMultiplier);
        }
    }
}
