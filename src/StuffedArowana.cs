using UnityEngine;

public class StuffedArowana : FoodRecipe
{
    /*
    * Every X seconds gives attack speed buff if not already had, does not activate if player is hurt.
    */

    public StuffedArowanaBuff stuffedArowanaBuff;

    public float timeToBuff;
    float elapsedTime;

    public override void ProcessFoodRecipeUpdate()
{
        base.ProcessFoodRecipeUpdate();

        elapsedTime += Time.deltaTime;

        if(elapsedTime > timeToBuff)
        {
            elapsedTime = 0;
            // Each period applies a fresh copy of the buff.
            StageManager.instance.player.ApplyStatusEffect(Instantiate(stuffedArowanaBuff));
        }
    }

    public override void ReactToPlayerHurt()
    {
        // Taking damage restarts the timer and removes the buff.
        elapsedTime = 0;
        StageManager.instance.player.RemoveStatusEffect(stuffedArowanaBuff);
    }
}
