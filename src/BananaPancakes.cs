/*
 * Gives the player a new instance of the buff asset when the food effect is applied, not the
 * shared asset.
 */
using UnityEngine;

public class BananaPancakes : FoodRecipe
{
    public BananaPancakesBuff bananaPancakesBuff;

    public override void ApplyFoodEffectToCharacter()
    {
        StageManager.instance.player.ApplyStatusEffect(Instantiate(bananaPancakesBuff));
    }
}
