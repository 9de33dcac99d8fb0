/*
 * Keeps an in-memory copy of every woodcutting slot and grows its stored materials after each run.
 * UpdateWoodcuttingSystem rebuilds that copy from the save, and GatherMaterialsAfterRun adds the
 * run's materials and writes the whole set back, so the copy must be loaded before a run is
 * gathered. Saved data maps a slot index to a gathering area ID, and that ID to a table of
 * material IDs and counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class WoodcuttingSystemManager : MonoBehaviour
{
    public static WoodcuttingSystemManager instance;

    public List<WoodcuttingSystemSlotsInfo> woodCuttingSystemSlots = new List<WoodcuttingSystemSlotsInfo>();

    /// <summary>
    /// The first instance to wake becomes the shared instance; later ones leave it unchanged.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ResetWoodcuttingSystem()
    {
        woodCuttingSystemSlots.Clear();
    }

    public void UpdateWoodcuttingSystem()
    {
        woodCuttingSystemSlots.Clear();

        SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>> woodcuttingSystemInfo = SaveStateManager.instance.LoadWoodcuttingSavedData();

        // Reads keys 0 to Count - 1, so slot indices in the save must be consecutive from zero.
        for (int i = 0; i < woodcuttingSystemInfo.Count; i++)
        {
            foreach (var pair in woodcuttingSystemInfo[i])
            {
                WoodcuttingSystemSlotsInfo newInfo = new WoodcuttingSystemSlotsInfo();
                newInfo.gatheringAreaID = pair.Key;

                // An area ID of -1 marks an empty slot, which keeps empty material lists.
                if (pair.Key != -1)
                {
                    List<int> materialsIDs = new List<int>();
                    List<int> materialsAmounts = new List<int>();

                    foreach (var innerPair in pair.Value)
                    {
                        materialsIDs.Add(innerPair.Key);
                        materialsAmounts.Add(innerPair.Value);
                    }

                    newInfo.materialIDs = materialsIDs;
                    newInfo.materialAmounts = materialsAmounts;
                }

                woodCuttingSystemSlots.Add(newInfo);
            }
        }
    }

    public void GatherMaterialsAfterRun()
    {
        int maxAmount = SaveStateManager.instance.LoadWoodcuttingSystemMaxAmount();
        int amountPerRun = SaveStateManager.instance.LoadWoodcuttingSystemAmountPerRun();
        float extraMaterialChance = SaveStateManager.instance.LoadWoodcuttingSystemExtraMaterialChance();

        for (int i = 0; i < woodCuttingSystemSlots.Count; i++)
        {
            // Only the first material counts toward the cap, e.g. max 50, 20 per run and 40 stored
            // gives 60, which is clamped to 50; a slot already at the cap gets nothing, not even
            // the extra roll.
            if (woodCuttingSystemSlots[i].gatheringAreaID != -1 && woodCuttingSystemSlots[i].materialAmounts[0] < maxAmount)
            {
                woodCuttingSystemSlots[i].materialAmounts[0] += amountPerRun;

                if (woodCuttingSystemSlots[i].materialAmounts[0] > maxAmount)
                {
                    woodCuttingSystemSlots[i].materialAmounts[0] = maxAmount;
                }

                // The extra roll adds one each to the second and third materials, so an assigned
                // area needs at least three materials.
                if (Random.Range(0.0f, 1.0f) < extraMaterialChance)
                {
                    woodCuttingSystemSlots[i].materialAmounts[1] += 1;
                    woodCuttingSystemSlots[i].materialAmounts[2] += 1;
                }
            }
        }

        //Saving

        List<SerializableDictionary<int, SerializableDictionary<int, int>>> woodCuttingSystemMaterials = new List<SerializableDictionary<int, SerializableDictionary<int, int>>>();

        // Every slot is written back, empty ones as -1 with an empty material table, so the slot
        // order matches what was loaded.
        for (int i = 0; i < woodCuttingSystemSlots.Count; i++)
        {
            SerializableDictionary<int, SerializableDictionary<int, int>> dictionary = new SerializableDictionary<int, SerializableDictionary<int, int>>();
            SerializableDictionary<int, int> dic = new SerializableDictionary<int, int>();

            for (int j = 0; j < woodCuttingSystemSlots[i].materialAmounts.Count; j++)
            {
                dic.Add(woodCuttingSystemSlots[i].materialIDs[j], woodCuttingSystemSlots[i].materialAmounts[j]);
            }

            dictionary.Add(woodCuttingSystemSlots[i].gatheringAreaID, dic);

            woodCuttingSystemMaterials.Add(dictionary);
        }

        SaveStateManager.instance.SetWoodcuttingSystemGatheredAmount(woodCuttingSystemMaterials);
    }
}

[System.Serializable]
public class WoodcuttingSystemSlotsInfo
{
    public int gatheringAreaID;
    public List<int> materialIDs = new List<int>();
    public List<int> materialAmounts = new List<int>();
}
