/*
 * Applies the warrior buff when a hurt leaves the player at 1 health or less. It removes the buff
 * on the first heal that lifts health above 1. isEffectActive makes each apply and remove happen
 * once per activation, and applying the food clears it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WarriorsMeal", menuName = "FoodSystem/WarriorsMeal")]
public class WarriorsMeal : FoodRecipe
{
    public WarriorMealBuff warriorMealBuff;
    bool isEffectActive;

    public override void ApplyFoodEffectToCharacter()
    {
        base.ApplyFoodEffectToCharacter();
        isEffectActive = false;
    }

    public override void ReactToPlayerHeal()
    {
        base.ReactToPlayerHeal();

        //Remove the status effect if he is effectively invincible and is above 1 health
        if (isEffectActive)
        {
            // A heal that leaves health at exactly 1 keeps the buff on.
            if(StageManager.instance.player.GetCurrentHealth() > 1)
            {
                isEffectActive = false;
                StageManager.instance.player.RemoveStatusEffect(warriorMealBuff);
                return;
            }
        }
    }
    
    public override void ReactToPlayerHurt()
    {
        base.ReactToPlayerHurt();

        if(!isEffectActive)
        {
            // The check runs after the hurt, so health already reduced to 1 or below triggers the
            // buff.
            if(StageManager.instance.player.GetCurrentHealth()<= 1)
            {
                isEffectActive = true;
                StageManager.instance.player.ApplyStatusEffect(warriorMealBuff);
            }
        }
    }

}
