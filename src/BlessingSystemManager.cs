/*
 * Holds the blessing statues chosen for a run and forwards game events and chance values to each
 * of them in list order. InitializeBlessingSystem fills the list from saved IDs and the blessing
 * statue database, and SetCurrentStatues can replace it. SetInsideBattleStatus turns on per-frame
 * statue updates and sets up each statue's battle variables. The Apply methods that take a float
 * chain the value through every statue and return it. The others pass a shared object or list to
 * each statue in turn, and the statues change it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlessingSystemManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged and stay alive.
    /// </summary>
    public static BlessingSystemManager instance;

    /// <summary>
    /// Order here is the order in which statues see every chained value and event.
    /// </summary>
    public List<BlessingStatue> currentStatues = new List<BlessingStatue>();
    private bool isInitialized = false;
    private bool isInsideBattle = false;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Loads a copy of the database and maps each saved ID to the statue at that index. A saved
    /// value of -1 marks an empty slot and is skipped, so saved [3, -1, 0] adds statues 3 and 0 in
    /// that order. Entries are appended without clearing the list, so calling this again without
    /// ResetBlessingSystem adds the same statues a second time.
    /// </summary>
    public void InitializeBlessingSystem()
    {
        BlessingStatueDatabase blessingStatueDatabase = Instantiate(Resources.Load<BlessingStatueDatabase>("BlessingSystem/BlessingStatueDatabase"));
        List<int> savedBlessingStatueIDs = SaveStateManager.instance.LoadSelectedBlessingStatues();
        for (int i = 0; i < savedBlessingStatueIDs.Count; i++)
        {
            if (savedBlessingStatueIDs[i] != -1)
            {
                currentStatues.Add(blessingStatueDatabase.blessingStatues[savedBlessingStatueIDs[i]]);
            }
        }
        isInitialized = true;
    }

    public void ResetBlessingSystem()
    {
        currentStatues.Clear();
    }

    /// <summary>
    /// Unlike the saved-ID path, the added statue is wrapped in Instantiate and gets its battle
    /// variables at once, because SetInsideBattleStatus only sets up the statues that are in the
    /// list when it is called.
    /// </summary>
    public void AddStatueForTesting(int statueID)
    {
        BlessingStatueDatabase blessingStatueDatabase = Instantiate(Resources.Load<BlessingStatueDatabase>("BlessingSystem/BlessingStatueDatabase"));
        currentStatues.Add(Instantiate(blessingStatueDatabase.blessingStatues[statueID]));
        currentStatues[currentStatues.Count - 1].InitiateInsideBattleVariables();
    }

    /// <summary>
    /// Statues are ticked only while the battle flag is set; outside battle they get no per-frame
    /// calls.
    /// </summary>
    private void Update()
    {
        if (isInsideBattle)
        {
            for (int i = 0; i < currentStatues.Count; i++)
            {
                currentStatues[i].ProcessBlessingStatueUpdate();
            }
        }
    }

    /// <summary>
    /// Stores the caller's list itself, so later changes to that list also change the statues this
    /// manager uses.
    /// </summary>
    public void SetCurrentStatues(List<BlessingStatue> selectedStatues)
    {
        currentStatues = selectedStatues;
    }

    /// <summary>
    /// Every call with true sets up battle variables for all current statues again. A call with
    /// false only stops the per-frame updates.
    /// </summary>
    public void SetInsideBattleStatus(bool _isInsideBattle)
    {
        isInsideBattle = _isInsideBattle;
        if (isInsideBattle)
        {
            for (int i = 0; i < currentStatues.Count; i++)
            {
                currentStatues[i].InitiateInsideBattleVariables();
            }
        }
    }

    public void ApplyBlessingsToWaveManager(WaveManager waveManager)
    {
        for (int i = 0; i < currentStatues.Count; i++)
        {
            currentStatues[i].ApplyBlessingsToWaveManager(waveManager);
        }
    }

    public void ApplyBlessingsToFieldMaterials(FieldEventManager fieldEventManager)
    {
        for (int i = 0; i < currentStatues.Count; i++)
        {
            currentStatues[i].ApplyBlessingToFieldMaterials(fieldEventManager);
        }
    }

    /// <summary>
    /// Each statue gets the previous statue's result, so with an input of 0.2, if the first statue
    /// returns 0.3, the second statue receives 0.3. With no statues, the input comes back
    /// unchanged.
    /// </summary>
    public float ApplyBlessingToStageBuffChance(float chance)
    {
        for (int i = 0; i < currentStatues.Count; i++)
        {
            chance = currentStatues[i].ApplyBlessingToStageBuffChance(chance);
        }
        return chance;
    }

    /// <summary>
    /// Returns nothing; each statue changes the entries of the given list in place, in list order.
    /// </summary>
    public void ApplyBlessingToSpecificStageBuffChances(List<StageBuffInfo> stageBuffsInfo)
    {
        for (int i = 0; i < currentStatues.Count; i++)
        {
            currentStatues[i].ApplyBlessingToSpecificStageBuffChances(stageBuffsInfo);
        }
    }

    /// <summary>
    /// Chained the same way as the stage buff chance; GameplayManager feeds in the saved merchant
    /// encounter chance.
    /// </summary>
    public float ApplyBlessingToMerchantChance(float chance)
    {
        for (int i = 0; i < currentStatues.Count; i++)
        {
            chance = currentStatues[i].ApplyBlessingToMerchantChance(chance);
        }
        return chance;
    }

    public float ApplyBlessingToShipMerchantChance(float chance)
    {
        for (int i = 0; i < currentStatues.Count; i++)
        {
            chance = currentStatues[i].ApplyBlessingToShipMerchantChance(chance);
        }
        return chance;
    }

    /// <summary>
    /// GameplayManager passes a fresh list that holds the same entries as its own, so the statues
    /// act on those entries.
    /// </summary>
    public void ApplyBlessingToSpecificMerchantChances(List<MerchantInfo> merchantsInfo)
    {
        for (int i = 0; i < currentStatues.Count; i++)
        {
            currentStatues[i].ApplyBlessingToSpecificMerchantChance(merchantsInfo);
        }
    }

    public void ApplyBlessingToSpecificShipMerchantChances(List<ShipMerchantInfo> merchantsInfo)
    {
        for (int i = 0; i < currentStatues.Count; i++)
        {
            currentStatues[i].ApplyBlessingToSpecificShipMerchantChance(merchantsInfo);
        }
    }

    public virtual void ApplyBlessingToFieldMaterialHeal(MaterialCollectable material)
    {
        for (int i = 0; i < currentStatues.Count; i++)
        {
            currentStatues[i].ApplyBlessingToFieldMaterialHeal(material);
        }
    }

    public virtual void ApplyBlessingToAggressiveFieldMaterialDrop(FieldEvent fieldEvent)
    {
        for (int i = 0; i < currentStatues.Count; i++)
        {
            currentStatues[i].ApplyBlessingToAgressiveFieldMaterialDrop(fieldEvent);
        }
    }

    public virtual void ApplyBlessingToAggressiveFieldMaterialHealth(FieldEvent fieldEvent)
    {
        for (int i = 0; i < currentStatues.Count; i++)
        {
            currentStatues[i].ApplyBlessingToAgressiveFieldMaterialHealth(fieldEvent);
        }
    }

    public virtual void ApplyBlessingToHealingFieldMaterialDrop(FieldEvent fieldEvent)
    {
        for (int i = 0; i < currentStatues.Count; i++)
        {
            currentStatues[i].ApplyBlessingToHealingFieldMaterialDrop(fieldEvent);
        }
    }

    public virtual void ApplyBlessingToPassiveFieldMaterialDrop(FieldEvent fieldEvent)
    {
        for (int i = 0; i < currentStatues.Count; i++)
        {
            currentStatues[i].ApplyBlessingToPassiveFieldMaterialDrop(fieldEvent);
        }
    }

    /// <summary>
    /// Forwards the stage result to every statue.
    /// </summary>
    public virtual void ReactToStageEnd(bool isVictory)
    {
        for (int i = 0; i < currentStatues.Count; i++)
        {
            currentStatues[i].ReactToStageEnd(isVictory);
        }
    }
}
