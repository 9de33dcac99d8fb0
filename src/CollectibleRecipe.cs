/*
 * A material asset whose DiscoverRecipe marks the recipe with recipeToDiscoverID as discovered in
 * the save state.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewCollectableRecipe", menuName = "Materials/NewCollectableRecipeInfo")]
public class CollectibleRecipe : MaterialInfo
{
    public int recipeToDiscoverID;

    public void DiscoverRecipe()
    {
        SaveStateManager.instance.DiscoverRecipe(recipeToDiscoverID);
    }
}
