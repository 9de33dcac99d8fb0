/*
 * Restaurant shop that filters its configured stock into purchaseableMaterials. Recipes and statue
 * designs stay on sale until they are discovered. Other materials are listed once the player knows
 * them and they are marked purchaseable.
 */
using System.Collections.Generic;
using UnityEngine;

public class FloatingRestaurantMenu : MerchantMenu
{
    public List<MaterialInfo> materialsSoldByRestaurant = new List<MaterialInfo>();
    
    protected override void SetPurchaseableMaterials()
    {
        // Rebuilt from scratch each call (after a purchase and on mode switches), as the base does.
        purchaseableMaterials.Clear();

        for (int i = 0; i < materialsSoldByRestaurant.Count; i++)
        {
            // The casts expect a Recipe entry to be a CollectibleRecipe and a Design entry to be a
            // CollectibleDesign, because the ID is read straight from the cast result.
            if (materialsSoldByRestaurant[i].materialType == MaterialType.Recipe)
            {
                CollectibleRecipe collectibleRecipe = materialsSoldByRestaurant[i] as CollectibleRecipe;
                if (!SaveStateManager.instance.IsRecipeDiscovered(collectibleRecipe.recipeToDiscoverID))
                {
                    purchaseableMaterials.Add(materialsSoldByRestaurant[i]);
                }
            }
            else if (materialsSoldByRestaurant[i].materialType == MaterialType.Design)
            {
                CollectibleDesign collectibleDesign = materialsSoldByRestaurant[i] as CollectibleDesign;
                if (!SaveStateManager.instance.IsStatueDiscovered(collectibleDesign.designToDiscoverID))
                {
                    purchaseableMaterials.Add(materialsSoldByRestaurant[i]);
                }
            }
            else
            {
                if (SaveStateManager.instance.IsMaterialKnown(materialsSoldByRestaurant[i].materialID) && materialsSoldByRestaurant[i].isPurchaseable)
                {
                    purchaseableMaterials.Add(materialsSoldByRestaurant[i]);
                }
            }
        }
    }
}
