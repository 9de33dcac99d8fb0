/*
 * Each time the player is hurt, applies the defense StatBuff asset itself, not an instantiated
 * copy.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MushroomSalad", menuName = "FoodSystem/MushroomSalad")]
public class MushroomSalad : FoodRecipe
 {
    /*
    * Hits gives temporary 20% defense boost
    */

    public StatBuff mushroomSaladBuff;

    public override void ReactToPlayerHurt()
    {
        base.ReactToPlayerHurt();
        StageManager.instance.player.ApplyStatusEffect(mushroomSaladBuff);
    }
 }
