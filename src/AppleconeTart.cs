/*
 * Heals the player one point each time the time gathered over recipe updates passes timeToHeal,
 * then starts counting again from zero.
 */
using UnityEngine;

public class AppleconeTart : FoodRecipe
{
    public float timeToHeal;
    private float elapsedTime;

    public override void ProcessFoodRecipeUpdate()
    {
        base.ProcessFoodRecipeUpdate();

        elapsedTime += Time.deltaTime;

        if(elapsedTime > timeToHeal)
        {
            elapsedTime = 0;
            StageManager.instance.player.HealCharacter(1);
        }
    }
}
