/*
 * Keeps the in-memory farming slots and grows their stock after each run. UpdateFarmingSystem
 * rebuilds the slot list from the saved nested dictionary. GatherMaterialsAfterRun then adds the
 * per-run yield to each active slot's first material, caps it at the saved maximum and writes the
 * whole list back as per-slot dictionaries. The list must be loaded before gathering, because
 * gathering works only on the slots already in it.
 */
using System.Collections.Generic;
using UnityEngine;

public class FarmingSystemManager : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance to wake. Any later instance leaves it unchanged.
    /// </summary>
    public static FarmingSystemManager instance;

    public List<WoodcuttingSystemSlotsInfo> farmingSystemSlots = new List<WoodcuttingSystemSlotsInfo>();

    private void Awake()
    {

        if (instance == null)
        {

            instance = this;

        }

    }

    public void UpdateFarmingSystem()
    {
        farmingSystemSlots.Clear();

        SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>> savedData = SaveStateManager.instance.LoadFarmingSavedData();

        // The outer dictionary is read by index 0 to Count-1, so its keys are expected to run from
        // 0 without gaps. Each inner entry maps a gathering area to its material amounts and
        // becomes one slot.
        for (int i = 0; i < savedData.Count; i++)
        {

            foreach (KeyValuePair<int, SerializableDictionary<int, int>> entry in savedData[i])
            {
                WoodcuttingSystemSlotsInfo currentSlot = new WoodcuttingSystemSlotsInfo();

                currentSlot.gatheringAreaID = entry.Key;

                // Area -1 marks an empty slot. Such a slot is added with only its area ID, and no
                // material lists are built for it here.
                if (entry.Key != -1)
                {

                    List<int> mats = new List<int>();
                    List<int> matsAmounts = new List<int>();

                    foreach (KeyValuePair<int, int> area in entry.Value)
                    {

                        mats.Add(area.Key);
                        matsAmounts.Add(area.Value);

                    }

                    currentSlot.materialIDs = mats;
                    currentSlot.materialAmounts = matsAmounts;

                }

                farmingSystemSlots.Add(currentSlot);

            }

        }

    }

    public void ResetFarmingSystem()
    {

        farmingSystemSlots.Clear();

    }

    public void GatherMaterialsAfterRun()
    {

        int maxAmount = SaveStateManager.instance.LoadFarmingSystemMaxAmount();

        int gatheredAmountPerRun = SaveStateManager.instance.LoadFarmingSystemAmountPerRun();

        float doubleChance = SaveStateManager.instance.LoadFarmingSystemDoubleChance();

        // Only the first material of each slot grows. For example, with a per-run amount of 40, a
        // max of 1000 and 980 stored, a normal roll gives 1020, which is clamped to 1000. A slot
        // already at 1000 is skipped.
        for (int i = 0; i < farmingSystemSlots.Count; i++)
        {

            if (farmingSystemSlots[i].gatheringAreaID != -1 && farmingSystemSlots[i].materialAmounts[0] < maxAmount)
            {

                // A roll below doubleChance doubles the yield, so with 0.1 roughly one run in ten
                // adds twice the per-run amount.
                if(Random.Range(0f,1f) < doubleChance)
                {

                    farmingSystemSlots[i].materialAmounts[0] += gatheredAmountPerRun * 2;

                }
                else
                {

                    farmingSystemSlots[i].materialAmounts[0] += gatheredAmountPerRun;

                }

                if (farmingSystemSlots[i].materialAmounts[0] > maxAmount)
                {

                    farmingSystemSlots[i].materialAmounts[0] = maxAmount;

                }

            }

        }

        // Each slot becomes its own one-entry dictionary from area to materials, in list order,
        // mirroring the per-slot entries that UpdateFarmingSystem reads.
        List<SerializableDictionary<int, SerializableDictionary<int, int>>> updatedSavedData = new List<SerializableDictionary<int, SerializableDictionary<int, int>>>();

        for (int i = 0; i < farmingSystemSlots.Count; i++)
        {

            SerializableDictionary<int, SerializableDictionary<int, int>> slotInfo = new SerializableDictionary<int, SerializableDictionary<int, int>>();
            SerializableDictionary<int, int> mats = new SerializableDictionary<int, int>();

            for (int j = 0; j < farmingSystemSlots[i].materialAmounts.Count; j++)
            {

                mats.Add(farmingSystemSlots[i].materialIDs[j], farmingSystemSlots[i].materialAmounts[j]);

            }

            slotInfo.Add(farmingSystemSlots[i].gatheringAreaID, mats);

            updatedSavedData.Add(slotInfo);

        }

        SaveStateManager.instance.SetFarmingSystemGatheredAmount(updatedSavedData);

    }

}
