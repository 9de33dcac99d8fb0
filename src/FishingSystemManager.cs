/*
 * Keeps the in-memory fishing slots and grows their catch after each run. UpdateFishingSystem
 * rebuilds the slots from the saved nested dictionaries. GatherMaterialsAfterRun adds the run's
 * catch using the saved per-run amount, cap and chances, then writes every slot back through
 * SetFishingSystemGatheredAmount. UpdateFishingSystem should run before gathering, since gathering
 * works only on slots already loaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishingSystemManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static FishingSystemManager instance;
    public List<WoodcuttingSystemSlotsInfo> fishingSystemSlots = new List<WoodcuttingSystemSlotsInfo>(); // these are the same class I use for the woodcutting system

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ResetFishingSystem()
    {
        fishingSystemSlots.Clear();
    }

    public void UpdateFishingSystem()
    {
        fishingSystemSlots.Clear();
        SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>> savedInfo = SaveStateManager.instance.LoadFishingSavedData();
        // The outer level is read by index from 0 to Count-1, so its keys must run contiguously
        // from 0. Each slot's middle dictionary maps an area ID to its material ID → amount pairs.
        // Area -1 marks an empty slot, and its material lists are left unset.
        for (int i = 0; i < savedInfo.Count; i++)
        {
            foreach (KeyValuePair<int, SerializableDictionary<int, int>> kvp in savedInfo[i])
            {
                WoodcuttingSystemSlotsInfo slotInfo = new WoodcuttingSystemSlotsInfo();
                slotInfo.gatheringAreaID = kvp.Key;
                if (kvp.Key != -1)
                {
                    List<int> mIDs = new List<int>();
                    List<int> mAmounts = new List<int>();
                    foreach (KeyValuePair<int, int> val in kvp.Value)
                    {
                        mIDs.Add(val.Key);
                        mAmounts.Add(val.Value);
                    }
                    slotInfo.materialIDs = mIDs;
                    slotInfo.materialAmounts = mAmounts;
                }

                fishingSystemSlots.Add(slotInfo);
            }
        }
    }

    public void GatherMaterialsAfterRun()
    {
        int maxAmount = SaveStateManager.instance.LoadFishingSystemMaxAmount();
        int amountPerRun = SaveStateManager.instance.LoadFishingSystemAmountPerRun();
        float bigFishChance = SaveStateManager.instance.LoadFishingSystemBigFishChance();
        float giantFishChance = SaveStateManager.instance.LoadFishingSystemGiantFishChance();
        for (int i = 0; i < fishingSystemSlots.Count; i++)
        {
            // Only occupied slots whose first material is below the cap gain anything, and slots
            // already at the cap get no bonus fish either. Occupied slots are expected to hold at
            // least three materials: the base catch, then big fish, then giant fish.
            if (fishingSystemSlots[i].gatheringAreaID != -1 && fishingSystemSlots[i].materialAmounts[0] < maxAmount)
            {
                fishingSystemSlots[i].materialAmounts[0] += amountPerRun;
                if (fishingSystemSlots[i].materialAmounts[0] > maxAmount)
                {
                    fishingSystemSlots[i].materialAmounts[0] = maxAmount;
                }

                // The two rolls are independent, so one run can yield both bonuses. Bonuses use
                // integer division and are not capped. Example: with 130 per run, a slot at 950
                // and a cap of 1000 ends at 1000 base, plus 26 big fish and 13 giant fish if both
                // rolls succeed.
                bool gotBigFish = Random.Range(0f, 1f) < bigFishChance;
                bool gotGiantFish = Random.Range(0f, 1f) < giantFishChance;
                if (gotBigFish)
                {
                    fishingSystemSlots[i].materialAmounts[1] += amountPerRun / 5;
                }
                if (gotGiantFish)
                {
                    fishingSystemSlots[i].materialAmounts[2] += amountPerRun / 10;
                }
            }
        }

        List<SerializableDictionary<int, SerializableDictionary<int, int>>> list = new List<SerializableDictionary<int, SerializableDictionary<int, int>>>();
        // Each slot becomes its own single-entry dictionary keyed by area ID, with material IDs
        // and amounts paired by position.
        for (int i = 0; i < fishingSystemSlots.Count; i++)
        {
            SerializableDictionary<int, SerializableDictionary<int, int>> dict = new SerializableDictionary<int, SerializableDictionary<int, int>>();
            SerializableDictionary<int, int> innerDict = new SerializableDictionary<int, int>();
            for (int j = 0; j < fishingSystemSlots[i].materialAmounts.Count; j++)
            {
                innerDict.Add(fishingSystemSlots[i].materialIDs[j], fishingSystemSlots[i].materialAmounts[j]);
            }
            dict.Add(fishingSystemSlots[i].gatheringAreaID, innerDict);
            list.Add(dict);
        }

        SaveStateManager.instance.SetFishingSystemGatheredAmount(list);
    }
}
