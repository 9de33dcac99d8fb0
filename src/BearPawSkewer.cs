using UnityEngine;

public class BearPawSkewer : FoodRecipe
{
    /*
    * Every X seconds increases weapon damage by 10%
    */

    //The time it takes to increase the stat
    public float timeToIncreaseStatus;
    float elapsedTime;

    public override void ApplyFoodEffectToCharacter()
    {
        elapsedTime = 0;
    }

    public override void ProcessFoodRecipeUpdate()
    {
        base.ProcessFoodRecipeUpdate();

        elapsedTime += Time.deltaTime;

        // The timer resets to zero instead of keeping the overshoot. Each step adds 0.1 weapon
        // damage, and nothing caps how many steps stack.
        if(elapsedTime > timeToIncreaseStatus)
        {
            elapsedTime = 0;
            StageManager.instance.player.IncreaseStatus(StatName.WeaponDamage, 0.1f, false);
        }
    }
}
