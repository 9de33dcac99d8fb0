using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Materials collected this run, one entry per material ID, with amounts summed.
/// </summary>
public class CharacterMaterialManager : MonoBehaviour
{
    public List<CollectedMaterialInfo> collectedMaterials = new List<CollectedMaterialInfo>();

    /// <summary>
    /// Shorthand for adding a single unit.
    /// </summary>
    public void AddMaterial(MaterialInfo materialInfo)
    {
        bool foundSimilarMaterialInInventory = false;

        // Find if any material info on the player's inventory has the same ID as the new material entering
        for (int i = 0; i < collectedMaterials.Count; i++)
        {
            // if there is a similar material in the inventory, increase material amount by 1
            if (collectedMaterials[i].materialInfo.materialID == materialInfo.materialID)
            {
                collectedMaterials[i].IncreaseAmount(1);
                foundSimilarMaterialInInventory = true;
                break;
            }
        }

        // if not, add it as a new material
        if (!foundSimilarMaterialInInventory)
        {
            CollectedMaterialInfo newCollectedMaterial = new CollectedMaterialInfo();
            newCollectedMaterial.materialInfo = materialInfo;
            newCollectedMaterial.amount = 1;

            collectedMaterials.Add(newCollectedMaterial);
        }
    }

    public void AddMaterial(MaterialInfo materialInfo, int amount)
    {
        bool foundSimilarMaterialInInventory = false;

        // Find if any material info on the player's inventory has the same ID as the new material entering
        for (int i = 0; i < collectedMaterials.Count; i++)
        {
            // if there is a similar material in the inventory, increase material amount
            if (collectedMaterials[i].materialInfo.materialID == materialInfo.materialID)
            {
                collectedMaterials[i].IncreaseAmount(amount);
                foundSimilarMaterialInInventory = true;
                break;
            }
        }

        // if not, add it as a new material
        if (!foundSimilarMaterialInInventory)
        {
            CollectedMaterialInfo newCollectedMaterial = new CollectedMaterialInfo();
            newCollectedMaterial.materialInfo = materialInfo;
            newCollectedMaterial.amount = amount;

            collectedMaterials.Add(newCollectedMaterial);
        }
    }

    /// <summary>
    /// Adds run amounts to the saved totals, so calling it twice counts the run twice.
    /// </summary>
    public void SaveMaterialsCollected()
    {
        foreach (CollectedMaterialInfo material in collectedMaterials)
        {
            // Get how much material the player has backed up
            int savedMaterialAmount = SaveStateManager.instance.LoadMaterialAmount(material.materialInfo.materialID);

            // add how much material the player have collected from the amount already saved for checking the stats
            savedMaterialAmount += material.amount;
            // The achievement check receives the new total for this one material, not a total over
            // all materials.
            SteamStatsManager.instance.EarnMaterialAmountAchievement(savedMaterialAmount);

            // save all material amount
            SaveStateManager.instance.SaveMaterialInfo(material.materialInfo.materialID, savedMaterialAmount);
        }
    }
}

[System.Serializable]
public class CollectedMaterialInfo
{
    public MaterialInfo materialInfo;
    public int amount;

    public void IncreaseAmount(int _amount)
    {
        amount += _amount;
    }
}
