using UnityEngine;

public class StoneGrilledSalmon : FoodRecipe
{
    /*
    * Increases player damage immediatly after blocking
    */ 

    public WarriorMealBuff stoneGrilledSalmonBuff;

    public override void ReactToPlayerBlock()
    {
        // Applies the shared buff asset itself on every block.
        StageManager.instance.player.ApplyStatusEffect(stoneGrilledSalmonBuff);
    }
}
