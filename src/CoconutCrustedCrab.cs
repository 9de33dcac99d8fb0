/*
 * Applies the StatBuff to the player on every heal, each time as a newly instantiated copy.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CoconutCrustedCrab", menuName = "FoodSystem/CoconutCrustedCrab")]
public class CoconutCrustedCrab : FoodRecipe
{
    /*
    * Healing increases max health
    */
    public StatBuff coconutCrustedCrabBuff;

    public override void ReactToPlayerHeal()
    {
        // Overwrites the field with its own clone, so each heal clones the previous clone instead
        // of the original asset.
        coconutCrustedCrabBuff = Instantiate(coconutCrustedCrabBuff);
        StageManager.instance.player.ApplyStatusEffect(coconutCrustedCrabBuff);
    }

}
