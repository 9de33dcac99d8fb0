using UnityEngine;

[CreateAssetMenu(fileName = "HoneyGlazedApplecone", menuName = "FoodSystem/HoneyGlazedApplecone")]
public class HoneyGlazedApplecone : FoodRecipe
{
    /*
    Medium increase chance for random enemies to drop healing items.
    */

    public override void ApplyFoodEffectToCharacter()
    {
        // Each application raises the healing drop chance by 0.004.
        StageManager.instance.IncreaseHealingDropChance(0.004f);
    }

}
