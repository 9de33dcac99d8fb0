/*
 * Adds 0.05 block chance every timeToIncreaseStatus seconds until the running total reaches
 * blockBonusMax; after that the timer stops.
 */
using UnityEngine;

public class StoneSoup : FoodRecipe
{
    /*
    * Every X seconds gives Y% chance of block, stacks to a limit.
    */ 

    public float timeToIncreaseStatus;
    public float blockBonusMax;

    float elapsedTime;
    float currentBonus;

    public override void ApplyFoodEffectToCharacter()
    {
        currentBonus = 0;
        elapsedTime = 0;
    }

    public override void ProcessFoodRecipeUpdate()
    {
        base.ProcessFoodRecipeUpdate();

        // The cap is checked before adding, so the total can pass blockBonusMax by up to one step,
        // e.g. a max of 0.12 ends at 0.15.
        if(currentBonus < blockBonusMax)
        {
            elapsedTime += Time.deltaTime;

            if(elapsedTime > timeToIncreaseStatus)
            {
                elapsedTime = 0;
                StageManager.instance.player.IncreaseStatus(StatName.BlockChance, 0.05f, false);
                currentBonus += 0.05f;
            }
        }
    }
}
