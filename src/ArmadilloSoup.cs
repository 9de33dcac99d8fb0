/*
 * Applies the configured stat buff asset to the player whenever the player dodges; the per-frame
 * update only passes through to the base recipe.
 */
using UnityEngine;

public class ArmadilloSoup : FoodRecipe
{
    public StatBuff armadilloSoupBuff;

    public float buffDuration;
    public float movSpeedBuffStrength;

    private float elapsedTime;
    private bool isBuffActive;

    public override void ProcessFoodRecipeUpdate()
    {
        base.ProcessFoodRecipeUpdate();   
    }

    public override void ReactToPlayerDodge(CharacterSkill dodgeSkill)
    {
        base.ReactToPlayerDodge(dodgeSkill);
        StageManager.instance.player.ApplyStatusEffect(armadilloSoupBuff);
    }
}
