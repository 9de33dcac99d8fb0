using UnityEngine;

public class Moqueca : FoodRecipe
{
    /*
    * Every X seconds gives speed buff if not already had
    */

    public float timeToBuff;
    float elapsedTime;

    public StatBuff moquecaBuff;

    public override void ProcessFoodRecipeUpdate()
    {
        base.ProcessFoodRecipeUpdate();

        elapsedTime += Time.deltaTime;

        if(elapsedTime > timeToBuff)
        {
            elapsedTime = 0;
            // A new copy of the buff is applied every period, whether or not one is already
            // active.
            StageManager.instance.player.ApplyStatusEffect(Instantiate(moquecaBuff));
        }
    }
}
