/*
 * Keeps run-wide state that lasts across scenes: gold, the chosen class, area and stage, the
 * difficulty, stage completion results, the stage buffs saved per area, and merchant visits. Awake
 * makes one persistent instance and adds the gathering and blessing managers to the same object.
 * Start loads gold, merchant unlocks and chances, and the difficulty from SaveStateManager, then
 * starts those managers. CheckMerchantChance and CheckShipMerchantChance roll whether a merchant
 * visits, run the roll through the blessing statues, and pick one unlocked merchant by weight. The
 * result stays set until ResetVillageEvent clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// A three-level map of int keys down to an int value, made concrete so it can be serialized.
/// </summary>
[System.Serializable]
public class GatheringSystemStateDictionary : SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>> 
{
    public GatheringSystemStateDictionary() { }
    /// <summary>
    /// Deserialization constructor that passes the serialization data to the base dictionary.
    /// </summary>
    public GatheringSystemStateDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base (info, context) { }
}

public class GameplayManager : MonoBehaviour
{
    public static GameplayManager instance;

    [SerializeField]
    private bool isLocalizationMode = false;
    /// <summary>
    /// List positions become the indexes used for weighted merchant selection.
    /// </summary>
    public List<MerchantInfo> merchantsInfo = new List<MerchantInfo>();
    public List<ShipMerchantInfo> shipMerchantsInfo = new List<ShipMerchantInfo>();

    private int maxGold = 0;
    [SerializeField]
    private int goldAmount = 0;
    [SerializeField]
    private string chosenStageName;
    [SerializeField]
    private int chosenStageIndex = 0;
    [SerializeField]
    private string chosenArea;
    [SerializeField]
    private int chosenAreaIndex;
    [SerializeField]
    private int chosenAreaStageAmount;
    [SerializeField]
    private DifficultySetting currentDifficultySetting;
    [SerializeField]
    private CharacterClass chosenClass;
    private int previouslySelectedCharacter = 0;
    /// <summary>
    /// Set by SetCompletedStage together with hasCompletedStage and lastExitWasSecret.
    /// </summary>
    public int completedStageExitIndex = 0;
    public bool lastExitWasSecret = false;
    public bool hasCompletedStage = false;
    public bool hasCompletedArea = false;
    public bool hasCompletedSecretLastStage = false;
    public int secretAreaIndexToOpen = -1;
    public bool isAreaBossStage = false;
    public string lastScreenControlScheme;

    public bool hasUnlockedExtraContent = false;

    // New Village Events
    [SerializeField]
    private bool canMerchantShow = false;
    [SerializeField]
    private MerchantType merchantToShow;
    [SerializeField]
    private bool shouldCheckForStageBuffs = true;
    private bool isAnyMerchantUnlocked = false;


    [SerializeField]
    private bool canShipMerchantShow = false;
    [SerializeField]
    private ShipMerchantType shipMerchantToShow;
    private bool isAnyShipMerchantUnlocked = false;

    [SerializeField]
    private StageBuff selectedStageBuff;

    StatBuffSimulator statBuffSimulator;

    /// <summary>
    /// Maps area index to stage position to that stage's buff; it lives only in memory.
    /// </summary>
    private Dictionary<int, Dictionary<int, StageBuff>> savedStageBuffs = new Dictionary<int, Dictionary<int, StageBuff>>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Survives scene loads; a duplicate manager destroys its own object below, so only the
            // first one persists.
            DontDestroyOnLoad(this.gameObject);
            // AddComponent runs each component's Awake right away, so their static instances are
            // set before Start uses them.
            gameObject.AddComponent<BlessingSystemManager>();
            gameObject.AddComponent<WoodcuttingSystemManager>();
            gameObject.AddComponent<FishingSystemManager>();
            gameObject.AddComponent<FinancingSystemManager>();
            gameObject.AddComponent<FarmingSystemManager>();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }


    /// <summary>
    /// Depends on SaveStateManager.instance and on the managers added in Awake being ready.
    /// </summary>
    private void Start()
    {
        //  pegando gold amount para o dinheiro total usado pros shops, e dos stats, e o current gold amount para o bag
        maxGold = SaveStateManager.instance.LoadMaxGold();
        goldAmount = SaveStateManager.instance.LoadGoldAmount();
        // Unlocks are checked before the village event rolls, which return at once when nothing is
        // unlocked.
        CheckMerchantUnlock();
        CheckShipMerchantUnlock();
        //  checando as chances de merchant aparecer
        SaveStateManager.instance.LoadMerchantEncounterChances(merchantsInfo);
        SaveStateManager.instance.LoadShipMerchantEncounterChances(shipMerchantsInfo);
        //  pegando a dificuldade
        currentDifficultySetting = SaveStateManager.instance.LoadDifficultySetting();
        //  pegando statues equipados
        BlessingSystemManager.instance.InitializeBlessingSystem();
        //  pegando habilidades de woodcutting equipadas
        WoodcuttingSystemManager.instance.UpdateWoodcuttingSystem();
        //  pegando habilidades de fishing equipadas
        FishingSystemManager.instance.UpdateFishingSystem();
        //  pegando habilidades de financing equipadas
        FinancingSystemManager.instance.UpdateFinancingSystemSystem();
        //  pegando as habilidades de farming equipadas
        FarmingSystemManager.instance.UpdateFarmingSystem();
        //  caso seja pra debugar os npcs
        if (isLocalizationMode)
        {
            canMerchantShow = true;
            canShipMerchantShow = true;
        }
    }

    public void InitializeStatBuffSimulator()
    {
        // Adds a new simulator component each time this is called.
        statBuffSimulator = gameObject.AddComponent<StatBuffSimulator>();
        statBuffSimulator.Initialize();
    }

    /// <summary>
    /// Only ever sets the flag to true; EraseSavedData is what sets it back to false.
    /// </summary>
    public void CheckMerchantUnlock()
    {
        for (int i = 0; i < merchantsInfo.Count; i++)
        {
            if (SaveStateManager.instance.IsMerchantUnlocked(merchantsInfo[i].merchantType))
            {
                isAnyMerchantUnlocked = true;
                break;
            }
        }
    }

    public void CheckShipMerchantUnlock()
    {
        for (int i = 0; i < shipMerchantsInfo.Count; i++)
        {
            if (SaveStateManager.instance.IsShipMerchantUnlocked(shipMerchantsInfo[i].merchantType))
            {
                isAnyShipMerchantUnlocked = true;
                break;
            }
        }
    }

    public void SetChosenClass(CharacterClass _chosenClass)
    {
        chosenClass = _chosenClass;
    }

    /// <summary>
    /// The stage buff passed in becomes the value returned by GetCurrentStageBuff.
    /// </summary>
    public void SetChosenStage(string stageName, int stageIndex, StageBuff currentStageBuff)
    {
        chosenStageName = stageName;
        chosenStageIndex = stageIndex;
        selectedStageBuff = currentStageBuff;
    }

    public void SetDifficultySetting(DifficultySetting setting)
    {
        currentDifficultySetting = setting;
        SaveStateManager.instance.SaveDifficultySetting(currentDifficultySetting);
    }

    public void SetChosenArea(string areaName, int areaIndex)
    {
        chosenArea = areaName;
        chosenAreaIndex = areaIndex;
    }

    public int GetChosenAreaIndex()
    {
        return chosenAreaIndex;
    }

    public int GetChosenStageIndex()
    {
        return chosenStageIndex;
    }

    public string GetChosenStage()
    {
        return chosenStageName;
    }

    public string GetChosenArea()
    {
        return chosenArea;
    }

    public void SetChosenAreaStateAmount(int amount)
    {
        chosenAreaStageAmount = amount;
    }

    public int GetChosenAreaStageAmount()
    {
        return chosenAreaStageAmount;
    }

    public CharacterClass GetChosenClass()
    {
        return chosenClass;
    }

    public int GetGoldAmount()
    {
        return goldAmount;
    }

    /// <summary>
    /// The new running total, not the amount added, is reported to SteamStatsManager.
    /// </summary>
    public void IncreaseGoldAmount(int amount)
    {
        goldAmount += amount;
        SteamStatsManager.instance.EarnGoldAmountAchievement(goldAmount);
    }

    /// <summary>
    /// Subtracts without a floor, so a larger amount leaves a negative total.
    /// </summary>
    public void DecreaseGoldAmount(int amount)
    {
        goldAmount -= amount;
    }

    public void SetCompletedStage(int exitIndex, bool isSecretExit)
    {
        completedStageExitIndex = exitIndex;
        hasCompletedStage = true;
        lastExitWasSecret = isSecretExit;
    }

    //  NEW VILLAGE EVENTS

    public void CheckMerchantChance()
    {
        // Returns early when no merchant is unlocked or a visit is already pending, so a pending
        // visit is not rolled again before ResetVillageEvent.
        if (!isAnyMerchantUnlocked || canMerchantShow)
        {
            return;
        }

        // The saved chance is chained through every blessing statue; localization mode then forces
        // it to 1.
        float encounterChance = SaveStateManager.instance.LoadMerchantEncounterChance();
        encounterChance = BlessingSystemManager.instance.ApplyBlessingToMerchantChance(encounterChance);
        if (isLocalizationMode)
        {
            encounterChance = 1f;
        }

        // A chance of 0 never gives a visit; for example, 0.25 gives a visit about one time in
        // four.
        bool isMerchantVisiting = Random.Range(0f, 1f) < encounterChance;

        // A separate list is handed to the statues so they cannot add to or remove from the field
        // list; its entries are the field's entries.
        List<MerchantInfo> merchantsInfo = new List<MerchantInfo>();
        for (int i = 0; i < this.merchantsInfo.Count; i++)
        {
            merchantsInfo.Add(this.merchantsInfo[i]);
        }
        BlessingSystemManager.instance.ApplyBlessingToSpecificMerchantChances(merchantsInfo);

        if (isMerchantVisiting)
        {
            // Weights of unlocked merchants only are summed.
            float totalWeight = 0f;
            // Stays 0 when the second loop ends without a break.
            int selectedMerchant = 0;

            for (int i = 0; i < this.merchantsInfo.Count; i++)
            {
                if (SaveStateManager.instance.IsMerchantUnlocked(this.merchantsInfo[i].merchantType))
                {
                    totalWeight += merchantsInfo[i].encounterChance;
                }
            }

            // Weighted pick: with unlocked weights 0.2, 0.3 and 0.5, the total is 1.0. A random
            // value of 0.45 passes 0.2, then stops at the running sum 0.5, so the merchant at
            // index 1 is chosen.
            float randomValue = Random.Range(0f, totalWeight);
            float cumulativeWeight = 0f;

            for (int i = 0; i < this.merchantsInfo.Count; i++)
            {
                if (SaveStateManager.instance.IsMerchantUnlocked(this.merchantsInfo[i].merchantType))
                {
                    cumulativeWeight += merchantsInfo[i].encounterChance;
                    if (randomValue < cumulativeWeight)
                    {
                        selectedMerchant = i;
                        break;
                    }
                }
            }

            // The visit stays pending until ResetVillageEvent clears it.
            canMerchantShow = true;
            merchantToShow = this.merchantsInfo[selectedMerchant].merchantType;
        }
    }

    public void CheckShipMerchantChance()
    {
        // Same guard as the land merchant: no unlocked ship merchant, or a visit already pending,
        // ends the call.
        if (!isAnyShipMerchantUnlocked || canShipMerchantShow)
        {
            return;
        }

        float encounterChance = SaveStateManager.instance.LoadShipMerchantEncounterChance();
        encounterChance = BlessingSystemManager.instance.ApplyBlessingToShipMerchantChance(encounterChance);
        if (isLocalizationMode)
        {
            encounterChance = 1f;
        }

        // Same roll as the land merchant, using the ship chance after the blessing statues and
        // localization mode have changed it.
        bool isMerchantVisiting = Random.Range(0f, 1f) < encounterChance;

        List<ShipMerchantInfo> merchantsInfo = new List<ShipMerchantInfo>();
        for (int i = 0; i < this.shipMerchantsInfo.Count; i++)
        {
            merchantsInfo.Add(this.shipMerchantsInfo[i]);
        }
        BlessingSystemManager.instance.ApplyBlessingToSpecificShipMerchantChances(merchantsInfo);

        if (isMerchantVisiting)
        {
            float totalWeight = 0f;
            int selectedMerchant = 0;

            // Weighted pick among unlocked ship merchants, in the same way as the land merchant
            // selection.
            for (int i = 0; i < merchantsInfo.Count; i++)
            {
                if (SaveStateManager.instance.IsShipMerchantUnlocked(merchantsInfo[i].merchantType))
                {
                    totalWeight += shipMerchantsInfo[i].encounterChance;
                }
            }

            float randomValue = Random.Range(0f, totalWeight);
            float cumulativeWeight = 0f;

            for (int i = 0; i < merchantsInfo.Count; i++)
            {
                if (SaveStateManager.instance.IsShipMerchantUnlocked(merchantsInfo[i].merchantType))
                {
                    cumulativeWeight += shipMerchantsInfo[i].encounterChance;
                    if (randomValue < cumulativeWeight)
                    {
                        selectedMerchant = i;
                        break;
                    }
                }
            }

            canShipMerchantShow = true;
            shipMerchantToShow = shipMerchantsInfo[selectedMerchant].merchantType;
        }
    }

    /// <summary>
    /// Clears both pending visits, so the next chance checks can roll again.
    /// </summary>
    public void ResetVillageEvent()
    {
        canMerchantShow = false;
        canShipMerchantShow = false;
    }

    public void ResetNewContentUnlockEvent()
    {
        hasUnlockedExtraContent = false;
    }

    public bool IsMerchantVisiting()
    {
        return canMerchantShow;
    }

    public MerchantType GetVisitingMerchantType()
    {
        return merchantToShow;
    }

    public bool IsShipMerchantVisiting()
    {
        return canShipMerchantShow;
    }

    public ShipMerchantType GetVisitingShipMerchantType()
    {
        return shipMerchantToShow;
    }

    public void SetStageBuffsCheck(bool shouldCheck)
    {
        shouldCheckForStageBuffs = shouldCheck;
    }

    public bool ShouldCheckForStageBuffs()
    {
        return shouldCheckForStageBuffs;
    }

    public StageBuff GetCurrentStageBuff()
    {
        return selectedStageBuff;
    }

    /// <summary>
    /// Stages are keyed by their position in the given list under the currently chosen area; a
    /// second save for that area replaces the earlier map.
    /// </summary>
    public void SaveAreaBuffs(List<StageSelectionIndicator> stages)
    {
        Dictionary<int, StageBuff> areaStageBuffs = new Dictionary<int, StageBuff>();
        for (int i = 0; i < stages.Count; i++)
        {
            areaStageBuffs.Add(i, stages[i].currentBuff);
        }

        if (!savedStageBuffs.ContainsKey(chosenAreaIndex))
        {
            savedStageBuffs.Add(chosenAreaIndex, areaStageBuffs);
        }
        else
        {
            savedStageBuffs[chosenAreaIndex] = areaStageBuffs;
        }
    }

    /// <summary>
    /// Null means no buffs have been saved yet for the chosen area.
    /// </summary>
    public Dictionary<int, StageBuff> GetSavedStageBuffs()
    {
        if (savedStageBuffs.ContainsKey(chosenAreaIndex))
        {
            return savedStageBuffs[chosenAreaIndex];
        }
        else
        {
            return null;
        }
    }

    public void SaveLastSelectedCharacter(int characterIndex)
    {
        previouslySelectedCharacter = characterIndex;
    }

    public int GetPreviouslySelectedCharacterIndex()
    {
        return previouslySelectedCharacter;
    }

    public DifficultySetting GetCurrentDifficultySetting()
    {
        return currentDifficultySetting;
    }

    /// <summary>
    /// Reloads gold and merchant chances from SaveStateManager and clears the unlock and visit
    /// flags, the character choice and the saved stage buffs. Unlock flags stay false until
    /// CheckMerchantUnlock and CheckShipMerchantUnlock run again. InitializeBlessingSystem appends
    /// to the current statue list rather than replacing it.
    /// </summary>
    public void EraseSavedData()
    {
        maxGold = SaveStateManager.instance.LoadMaxGold();
        goldAmount = SaveStateManager.instance.LoadGoldAmount();
        isAnyMerchantUnlocked = false;
        isAnyShipMerchantUnlocked = false;
        canMerchantShow = false;
        SaveStateManager.instance.LoadMerchantEncounterChances(merchantsInfo);
        BlessingSystemManager.instance.InitializeBlessingSystem();
        previouslySelectedCharacter = 0;
        savedStageBuffs.Clear();
        canMerchantShow = false;
    }

    public bool IsLocalizationModeActive()
    {
        return isLocalizationMode;
    }
}
