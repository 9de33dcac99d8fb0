using UnityEngine;

/// <summary>
/// Heals and hurts toggle a buff on the player around the half-health mark, and isEffectActive
/// records whether it is on.
/// </summary>
public class BearClawDonut : FoodRecipe
{
    /*
    * Invicible, but based in a SO instead of a prefab
    */ 

    public BearClawDonutBuff bearClawBuff;
    bool isEffectActive;

    public override void ApplyFoodEffectToCharacter()
    {
        base.ApplyFoodEffectToCharacter();
        // Resets the flag so each new application starts with the buff counted as off.
        isEffectActive = false;
    }

    public override void ReactToPlayerHeal()
    {
        base.ReactToPlayerHeal();

        //Remove the status effect if he is effectively invincible and is above half health
        if (isEffectActive)
        {
            // The buff comes off only once a heal lifts health above half of max health.
            if (StageManager.instance.player.GetCurrentHealth() > StageManager.instance.player.GetMaxHealth() / 2)
            {
                isEffectActive = false;
                StageManager.instance.player.RemoveStatusEffect(bearClawBuff);
                return;
            }
        }
    }

    public override void ReactToPlayerHurt()
    {
        base.ReactToPlayerHurt();

        //Creates status effect if not already created and at or below 50% of health
        if(!isEffectActive)
        {
            // The buff goes on at half of max health or lower, and the flag keeps repeated hits
            // from applying it again.
            if (StageManager.instance.player.GetCurrentHealth() <= StageManager.instance.player.GetMaxHealth() / 2)
            {
                isEffectActive = true;
                StageManager.instance.player.ApplyStatusEffect(bearClawBuff);
            }
        }
    }
}
