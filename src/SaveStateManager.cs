/*
 * Keeps all persistent game progress in one in-memory SaveState object and writes it to disk with
 * BinaryFormatter, through a single static instance that survives scene loads. Awake chooses
 * per-account or local file paths, then LoadFromFile reads the main and backup files through
 * SaveStateBinder, which limits which types may be rebuilt from a file. Most setters change a
 * field or nested dictionary and call SaveToFile at once. Setters called with isFromLevelLogic
 * true, and those with no save call, leave the change in memory until a later write. Update copies
 * the current state to a backup file on a timer, and localization mode overlays preset progress
 * right after loading.
 */
using System.Collections.Generic;
using UnityEngine;
using Steamworks;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Unity component used as a singleton. The first instance to wake owns the save state, and calls
/// inside this class, such as those in LoadLatestUnlocks, go through the static instance field.
/// </summary>
public class SaveStateManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run. A later copy of the component leaves it unchanged and does no
    /// path setup or loading.
    /// </summary>
    public static SaveStateManager instance;
    /// <summary>
    /// Live progress data: every getter reads it and every SaveToFile writes all of it.
    /// LoadFromFile and EraseSaveFile replace it outright, so nested dictionaries handed out
    /// earlier belong to the old state after either call.
    /// </summary>
    SaveState saveState = new SaveState();
    /// <summary>
    /// Holds the deserialized backup only during LoadFromFile, where it either becomes saveState or
    /// is set to null.
    /// </summary>
    SaveState backupSaveState = new SaveState();
    /// <summary>
    /// When true, Awake skips LoadFromFile and LoadMaxGold returns 99999. SaveToFile does not check
    /// this flag, so writes still reach the file.
    /// </summary>
    public bool ignoreSaveState;
    /// <summary>
    /// Read during Awake, so it must already be set when the component wakes, for example from the
    /// inspector. It redirects both paths to separate files and makes LoadFromFile finish with
    /// LoadLatestUnlocks.
    /// </summary>
    public bool isLocalizationMode;
    /// <summary>
    /// Main save path, chosen in Awake. SaveToFile writes it and LoadFromFile reads it.
    /// </summary>
    protected string stateSavePath;
    /// <summary>
    /// Written only by SaveBackup. LoadFromFile reads it first and may choose it over the main
    /// file.
    /// </summary>
    protected string backupSaveStatePath;
    /// <summary>
    /// Seconds of unscaled time that must pass in Update before the next automatic backup.
    /// </summary>
    private float timeToSaveBackup = 900f; //15 minutes
    /// <summary>
    /// Unscaled seconds since the last backup. It is set back to 0 after each backup, so any
    /// overshoot past the limit is dropped rather than carried over.
    /// </summary>
    private float backupElapsedTime;
    /// <summary>
    /// Set once LoadBuildingUnlocks has applied the building database. EraseSaveFile clears it so
    /// the next call applies the database again to the fresh state.
    /// </summary>
    protected bool buildingLogicCollected;
    /// <summary>
    /// Set true by LoadFromFile when neither file exists and by EraseSaveFile. No method here sets
    /// it back to false, so a later SaveToFile does not change what CheckSaveFile reports.
    /// </summary>
    public bool noSaveFileFound;

    /// <summary>
    /// Only the first instance configures paths and loads. Both paths must be set before
    /// LoadFromFile, and LoadLatestUnlocks inside it calls through instance, which is why instance
    /// is assigned first.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // When the Steam API is running, saves go under a subfolder named by the account ID,
            // so different accounts on one machine keep separate files.
            if (SteamManager.Initialized)
            {
                // Creates the account folder on first run, because File.Create in SaveToFile does
                // not create missing directories.
                if (!Directory.Exists(Application.persistentDataPath + "/" + SteamUser.GetSteamID().GetAccountID().ToString()))
                {
                    Directory.CreateDirectory(Application.persistentDataPath + "/" + SteamUser.GetSteamID().GetAccountID().ToString());
                }
                stateSavePath = Application.persistentDataPath + "/" + SteamUser.GetSteamID().GetAccountID().ToString() + "/saveState.dat";
                backupSaveStatePath = Application.persistentDataPath + "/" + SteamUser.GetSteamID().GetAccountID().ToString() + "/saveStateBackup.dat";
                Debug.Log(stateSavePath);
            }
            else
            {
                Debug.Log("No steam so use local save");
                // Without Steam, both files sit directly in persistentDataPath, apart from any
                // account subfolder.
                stateSavePath = Application.persistentDataPath + "/saveState.dat";
                backupSaveStatePath = Application.persistentDataPath + "/saveStateBackup.dat";
                Debug.Log(stateSavePath);
            }
            // Localization mode overrides either choice above. It always uses the root folder and
            // its own file names, so it never reads or overwrites a regular save.
            if(isLocalizationMode)
            {
                stateSavePath = Application.persistentDataPath + "/saveStateLocalization.dat";
                backupSaveStatePath = Application.persistentDataPath + "/saveStateBackupLocalization.dat";
            }
            // If the load is skipped, saveState stays the default built at field initialization
            // and noSaveFileFound stays false.
            if (!ignoreSaveState)
            {
                LoadFromFile();
            }
            // Keeps this object, and the state it loaded, alive across scene changes.
            DontDestroyOnLoad(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled delta keeps the timer running while Time.timeScale is 0.
        backupElapsedTime += Time.unscaledDeltaTime;
        // The backup fires on the first frame after the limit is passed. At a steady 60 frames per
        // second that is about every 54,000 frames.
        if(backupElapsedTime > timeToSaveBackup)
        {
            // The backup is taken from the in-memory state at this moment, not copied from the
            // main file, so it can include changes not yet written by SaveToFile.
            SaveBackup();
            backupElapsedTime = 0;
        }
    }

    #region Save File
    public void EraseSaveFile()
    {
        // Nothing is reset when the main file is absent, even if a backup exists. In that case the
        // in-memory state and the backup file stay as they are.
        if(File.Exists(stateSavePath))
        {
            File.Delete(stateSavePath);
            // Makes CheckSaveFile return false from now on.
            noSaveFileFound = true;
            // A fresh state replaces the loaded one. No file is written here, so the main file
            // reappears only at the next SaveToFile.
            saveState = new SaveState();
            // Each system manager resets its own runtime data. All five singletons must exist when
            // this runs.
            BlessingSystemManager.instance.ResetBlessingSystem();
            FarmingSystemManager.instance.ResetFarmingSystem();
            FishingSystemManager.instance.ResetFishingSystem();
            WoodcuttingSystemManager.instance.ResetWoodcuttingSystem();
            FinancingSystemManager.instance.ResetFinancingSystem();
            // Lets the next LoadBuildingUnlocks call apply building logic to the new state.
            buildingLogicCollected = false;
            // The backup is removed too. Otherwise the next LoadFromFile would find it with no
            // main file and restore it as the save.
            if(File.Exists(backupSaveStatePath))
            {
                File.Delete(backupSaveStatePath);
            }
        }
    }
    //This is used to check in the main menu if the options to Continue should be displayed
    public bool CheckSaveFile()
    {
        // True only after LoadFromFile found neither file, or after EraseSaveFile deleted the main
        // file.
        if(noSaveFileFound)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    //This is used to add new stuff for the new versions for testers onward.
    public void CheckCurrentSaveStateVersion(int version)
    {
        // Any difference, older or newer, runs the checks, which rebuild the chest count and boss
        // records from stage states. The version is then stamped and written so the checks do not
        // repeat on the next start with the same number.
        if (saveState.currentSaveStateVersion != version)
        {
            // CheckHiddenChests and CheckDefeatedBosses each write the file themselves, so this
            // path writes several times before SetCurrentSaveVersion writes again.
            CheckHiddenChests();
            CheckDefeatedBosses();
            SetCurrentSaveVersion(version);
        }
    }
    //This is used to save options set to the save file
    public void SaveDifficultySetting(DifficultySetting difficultySetting)
    {
        // Stored as the enum's integer value, and LoadDifficultySetting casts it back. Renumbering
        // DifficultySetting members therefore changes how existing files read.
        saveState.difficultySetting = (int)difficultySetting;
        SaveToFile();
    }
    //This is used to load options saved
    public DifficultySetting LoadDifficultySetting()
    {
        return (DifficultySetting)saveState.difficultySetting;
    }
    public void SaveMaxSugar(int maxGold)
    {
        // Overwrites the stored cap, which LoadMaxGold returns unless ignoreSaveState is set.
        saveState.maxGold = maxGold;
        SaveToFile();
    }
    public void SetHealingDropChance(float dropChance, bool isFromLevelLogic = false)
    {
        saveState.healingDropChance = dropChance;
        // With isFromLevelLogic true, only the in-memory value changes and the write is left to a
        // later SaveToFile.
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public float LoadHealingDropChance()
    {
        return saveState.healingDropChance;
    }

    public void SaveMerchantEncounterChance(float chance)
    {
        // Shares merchantEncounterChance with SaveMerchantChance. This method always writes, while
        // that one can skip the write.
        saveState.merchantEncounterChance = chance;
        SaveToFile();
    }
    public void SaveMerchantSaleChance(float chance)
    {
        // Read back by LoadMerchantSaleChance. There is no skip-write option here.
        saveState.merchantSaleChance = chance;
        SaveToFile();
    }
    //This is used to save trader level
    public void SaveTraderLevel(int level)
    {
        // The trader level only rises. For example, a call with 2 when 3 is stored returns without
        // changing or writing anything.
        if(saveState.traderLevel >= level)
        {
            return;
        }
        saveState.traderLevel = level;
        SaveToFile();
    }
    //This is used to load current trader level
    public int LoadCurrentTraderLevel()
    {
        // Zero means the level was never set. It is raised to 1 and saved before returning, so a
        // fresh state reports level 1.
        if(saveState.traderLevel == 0)
        {
            SaveTraderLevel(1);
        }
        return saveState.traderLevel;
    }
    //This is used to save unlocked character to the file
    public void SaveUnlockedCharacter(CharacterClass unlockedClass)
    {
        // Unlocked characters live under the key "Characters" in savedPlayerData, an inner map
        // from CharacterClass name to bool. The group is created on first use.
        if (!saveState.savedPlayerData.ContainsKey("Characters"))
        {
            saveState.savedPlayerData.Add("Characters", new SerializableDictionary<string, bool>());
        }

        // Keys come from the enum's ToString. Renaming a CharacterClass member leaves its old
        // saved entry under a name nothing looks up any more.
        if (!saveState.savedPlayerData["Characters"].ContainsKey(unlockedClass.ToString()))
        {
            saveState.savedPlayerData["Characters"].Add(unlockedClass.ToString(), true);
        }
        else
        {
            saveState.savedPlayerData["Characters"][unlockedClass.ToString()] = true;
        }
        // Writes even when the character was already unlocked.
        SaveToFile();
    }
    //This is used to save an unlocked merchant to the file
    public void SaveUnlockedMerchant(MerchantType merchantType, bool isFromLevelLogic = false)
    {
        // Merchants use the same name-to-bool layout under "Merchants". LockMerchant can set an
        // entry back to false, and this method sets it true again.
        if (!saveState.savedPlayerData.ContainsKey("Merchants"))
        {
            saveState.savedPlayerData.Add("Merchants", new SerializableDictionary<string, bool>());
        }

        if (!saveState.savedPlayerData["Merchants"].ContainsKey(merchantType.ToString()))
        {
            saveState.savedPlayerData["Merchants"].Add(merchantType.ToString(), true);
        }
        else
        {
            saveState.savedPlayerData["Merchants"][merchantType.ToString()] = true;
        }
        // GameplayManager.CheckMerchantUnlock runs on every call, before the optional write,
        // whether or not the merchant was already unlocked.
        GameplayManager.instance.CheckMerchantUnlock();
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void LockMerchant(MerchantType merchantType)
    {
        // Indexes the "Merchants" group and entry directly, so a prior SaveUnlockedMerchant must
        // have created them. The change stays in memory until a later write.
        saveState.savedPlayerData["Merchants"][merchantType.ToString()] = false;
    }
    //This is used to save an unlocked ship merchant to the file
    public void SaveUnlockedShipMerchant(ShipMerchantType merchantType, bool isFromLevelLogic = false)
    {
        // Ship merchants are kept in their own "ShipMerchants" group and notify
        // CheckShipMerchantUnlock instead.
        if (!saveState.savedPlayerData.ContainsKey("ShipMerchants"))
        {
            saveState.savedPlayerData.Add("ShipMerchants", new SerializableDictionary<string, bool>());
        }

        if (!saveState.savedPlayerData["ShipMerchants"].ContainsKey(merchantType.ToString()))
        {
            saveState.savedPlayerData["ShipMerchants"].Add(merchantType.ToString(), true);
        }
        else
        {
            saveState.savedPlayerData["ShipMerchants"][merchantType.ToString()] = true;
        }
        GameplayManager.instance.CheckShipMerchantUnlock();
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    //This is used to save an chance to encouter merchant to the file
    public void SaveMerchantChance(float chance, bool isFromLevelLogic = false)
    {
        // Sets the same field as SaveMerchantEncounterChance, with the option to skip the write.
        saveState.merchantEncounterChance = chance;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    //This is used to save an chance to encouter ship merchant to the file
    public void SaveShipMerchantChance(float chance, bool isFromLevelLogic = false)
    {
        // Read back by LoadShipMerchantEncounterChance.
        saveState.shipMerchantEncounterChance = chance;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    //This is used to save level stage state
    public void SaveStageState(int areaIndex, int stageIndex, StageState stageState)
    {
        // Stage states nest by area index, then stage index, with StageState stored as its
        // integer. LoadStageState returns -1 for any pair not present.
        if (!saveState.savedStageData.ContainsKey(areaIndex))
        {
            saveState.savedStageData.Add(areaIndex, new SerializableDictionary<int, int>());
        }
        if (!saveState.savedStageData[areaIndex].ContainsKey(stageIndex))
        {
            // The first save of a stage adds the key. Later saves overwrite it, so a state can
            // move backward, for example from Completed to Revealed.
            saveState.savedStageData[areaIndex].Add(stageIndex, (int)stageState);
        }
        else
        {
            saveState.savedStageData[areaIndex][stageIndex] = (int)stageState;
        }
        SaveToFile();
    }
    //This is used to save area state
    public void SaveAreaState(int areaIndex, StageState stageState)
    {
        // Area states form a flat map from area index to integer state. LoadAreaState returns -1
        // for areas never saved.
        if (!saveState.savedAreaData.ContainsKey(areaIndex))
        {
            saveState.savedAreaData.Add(areaIndex, (int)stageState);
        }
        else
        {
            saveState.savedAreaData[areaIndex] = (int)stageState;
        }
        SaveToFile();
    }
    //This is used to save boss on a stage was defeated
    public void SaveBossDefeatedState(BossNames bossName, CharacterClass classThatDefeatedBoss)
    {
        // Boss records map the boss number to a set of class numbers that beat it, each with the
        // value true.
        if (!saveState.savedBossDefeatedData.ContainsKey((int)bossName))
        {
            saveState.savedBossDefeatedData.Add((int)bossName, new SerializableDictionary<int, bool>());
        }
        if (!saveState.savedBossDefeatedData[(int)bossName].ContainsKey((int)classThatDefeatedBoss))
        {
            saveState.savedBossDefeatedData[(int)bossName].Add((int)classThatDefeatedBoss, true);
        }
        else
        {
            saveState.savedBossDefeatedData[(int)bossName][(int)classThatDefeatedBoss] = true;
        }
        // Both achievement calls run every time, not only on the first win. The second receives
        // the count of distinct classes recorded for this boss; for example, three different
        // classes winning gives 3.
        SteamStatsManager.instance.EarnBossStageWinAchievement(bossName);
        SteamStatsManager.instance.EarnBossStageWinWithMoreCharactersAchievement(bossName, saveState.savedBossDefeatedData[(int)bossName].Count);
        SaveToFile();
    }
    //This is used to save if a fish was caught
    public void SaveFishCaught(FishType fishType)
    {
        // Fish entries are added once and never changed. Only a new fish type triggers a write; a
        // repeat catch does nothing.
        if (!saveState.savedPlayerData.ContainsKey("Fish"))
        {
            saveState.savedPlayerData.Add("Fish", new SerializableDictionary<string, bool>());
        }
        if (!saveState.savedPlayerData["Fish"].ContainsKey(fishType.ToString()))
        {
            saveState.savedPlayerData["Fish"].Add(fishType.ToString(), true);
            SaveToFile();
        }
    }
    //This is used to check if a boss has been defeated
    public bool IsBossDefeated(BossNames bossName, int bossAreaIndex, int bossStageIndex)
    {
        // Any record for the boss counts, whichever class won. With no record, the boss stage's
        // state decides, so a Completed boss stage counts as defeated even without a boss entry.
        if (!saveState.savedBossDefeatedData.ContainsKey((int)bossName))
        {
            if(LoadStageState(bossAreaIndex, bossStageIndex) == (int)StageState.Completed)
            {
                return true;
            }
            return false;
        }
        return true;
    }
    //This is used to check if the material is known
    public bool IsMaterialKnown(int materialID)
    {
        // Known means an entry exists, even when its amount is 0.
        if (!saveState.savedMaterialData.ContainsKey(materialID))
        {
            return false;
        }
        return true;
    }
    //This is used to check if the recipe has been discovered or not
    public bool IsRecipeDiscovered(int foodRecipeID)
    {
        // Recipes use a two-step scheme: a key means discovered, and a value of true means
        // unlocked. For example, after DiscoverRecipe(4) alone, IsRecipeDiscovered(4) is true and
        // IsRecipeUnlocked(4) is false.
        if (!saveState.savedFoodRecipeData.ContainsKey(foodRecipeID))
        {
            return false;
        }
        return true;
    }
    //This is used to check if the recipe has been unlocked or not
    public bool IsRecipeUnlocked(int foodRecipeID)
    {
        if (!saveState.savedFoodRecipeData.ContainsKey(foodRecipeID))
        {
            return false;
        }
        // A missing key and a discovered but locked recipe both return false, so callers that need
        // to tell them apart also call IsRecipeDiscovered.
        return saveState.savedFoodRecipeData[foodRecipeID];
    }
    //This is used to check if the statue has been discovered or not
    public bool IsStatueDiscovered(int statueID)
    {
        // Statues follow the same discovered-key, unlocked-value scheme as recipes.
        if (!saveState.savedBlessingStatueData.ContainsKey(statueID))
        {
            return false;
        }
        return true;
    }
    //This is used to check if the statue has been unlocked or not
    public bool IsStatueUnlocked(int statueID)
    {
        if (!saveState.savedBlessingStatueData.ContainsKey(statueID))
        {
            return false;
        }
        // Becomes true only through UnlockStatue after DiscoverStatue.
        return saveState.savedBlessingStatueData[statueID];
    }
    //This is used to check if the elixir has been discovered or not
    public bool IsElixirDiscovered(int elixirID)
    {
        // Elixirs follow the same discovered-key, unlocked-value scheme.
        if (!saveState.savedElixirData.ContainsKey(elixirID))
        {
            return false;
        }
        return true;
    }
    //This is used to check if the elixir has been unlocked or not
    public bool IsElixirUnlocked(int elixirID)
    {
        if (!saveState.savedElixirData.ContainsKey(elixirID))
        {
            return false;
        }
        return saveState.savedElixirData[elixirID];
    }
    //This is used to set material info after sold or acquired
    public void SaveMaterialInfo(int materialID, int amount)
    {
        // Negative amounts are clamped, so -5 is stored as 0. Even a zero amount leaves the
        // material known to IsMaterialKnown.
        if(amount < 0)
        {
            amount = 0;
        }
        // Sets the amount outright rather than adding to it, so callers pass the new total.
        if (!saveState.savedMaterialData.ContainsKey(materialID))
        {
            saveState.savedMaterialData.Add(materialID, amount);
        }
        else
        {
            saveState.savedMaterialData[materialID] = amount;
        }
        SaveToFile();
    }
    //This is used to check if news was discovered
    public bool IsNewsDiscovered(int newsID)
    {
        // Mail is grouped under the keys "News", "Letter" and "Secret". Each group maps an ID to a
        // read flag, so the presence of an ID means discovered.
        if (!saveState.savedMailData.ContainsKey("News"))
        {
            return false;
        }
        if (!saveState.savedMailData["News"].ContainsKey(newsID))
        {
            return false;
        }
        return true;
    }
    //This is used to check if news was read by player
    public bool IsNewsRead(int newsID)
    {
        if (!saveState.savedMailData.ContainsKey("News"))
        {
            return false;
        }
        if (!saveState.savedMailData["News"].ContainsKey(newsID))
        {
            return false;
        }
        // The stored flag is false from discovery until MarkNewsAsRead sets it.
        return saveState.savedMailData["News"][newsID];
    }
    //This is used to make news as read
    public void MarkNewsAsRead(int newsID)
    {
        // Reads the group and entry directly, so DiscoverNews must have created them. The file is
        // written only on the change from unread to read.
        if (!saveState.savedMailData["News"][newsID])
        {
            saveState.savedMailData["News"][newsID] = true;
            SaveToFile();
        }
    }
    //This is used to discover a news
    public void DiscoverNews(int newsID)
    {
        // New news starts unread. Discovering an ID that already exists keeps its read flag and
        // skips the write.
        if (!saveState.savedMailData.ContainsKey("News"))
        {
            saveState.savedMailData.Add("News", new SerializableDictionary<int, bool>());
        }
        if (!saveState.savedMailData["News"].ContainsKey(newsID))
        {
            saveState.savedMailData["News"].Add(newsID, false);
            SaveToFile();
        }
    }
    //This is used to check if Letter was discovered
    public bool IsLetterDiscovered(int letterID)
    {
        // Letters keep their own "Letter" group, checked the same way as news.
        if (!saveState.savedMailData.ContainsKey("Letter"))
        {
            return false;
        }
        if (!saveState.savedMailData["Letter"].ContainsKey(letterID))
        {
            return false;
        }
        return true;
    }
    //This is used to discover a Letter
    public void DiscoverLetter(int letterID)
    {
        // A newly discovered letter starts unread, and discovering one again changes nothing.
        if (!saveState.savedMailData.ContainsKey("Letter"))
        {
            saveState.savedMailData.Add("Letter", new SerializableDictionary<int, bool>());
        }
        if (!saveState.savedMailData["Letter"].ContainsKey(letterID))
        {
            saveState.savedMailData["Letter"].Add(letterID, false);
            SaveToFile();
        }
    }
    //This is used to check if Letter was read by player
    public bool IsLetterRead(int letterID)
    {
        if (!saveState.savedMailData.ContainsKey("Letter"))
        {
            return false;
        }
        if (!saveState.savedMailData["Letter"].ContainsKey(letterID))
        {
            return false;
        }
        // Returns the read flag set by MarkLetterAsRead.
        return saveState.savedMailData["Letter"][letterID];
    }
    //This is used to make Letter as read
    public void MarkLetterAsRead(int letterID)
    {
        // As with news, the letter must already be discovered. The write happens only on the first
        // change to read.
        if (!saveState.savedMailData["Letter"][letterID])
        {
            saveState.savedMailData["Letter"][letterID] = true;
            SaveToFile();
        }
    }
    //This is used to check if Secret was discovered
    public bool IsSecretDiscovered(int secretID)
    {
        // Secrets keep their own "Secret" group, checked the same way as news and letters.
        if (!saveState.savedMailData.ContainsKey("Secret"))
        {
            return false;
        }
        if (!saveState.savedMailData["Secret"].ContainsKey(secretID))
        {
            return false;
        }
        return true;
    }
    //This is used to discover a Secret
    public void DiscoverSecret(int secretID)
    {
        // A newly discovered secret starts unread, and a repeat call writes nothing.
        if (!saveState.savedMailData.ContainsKey("Secret"))
        {
            saveState.savedMailData.Add("Secret", new SerializableDictionary<int, bool>());
        }
        if (!saveState.savedMailData["Secret"].ContainsKey(secretID))
        {
            saveState.savedMailData["Secret"].Add(secretID, false);
            SaveToFile();
        }
    }
    //This is used to check if Secret was read by player
    public bool IsSecretRead(int secretID)
    {
        if (!saveState.savedMailData.ContainsKey("Secret"))
        {
            return false;
        }
        if (!saveState.savedMailData["Secret"].ContainsKey(secretID))
        {
            return false;
        }
        // Returns the read flag set by MarkSecretAsRead.
        return saveState.savedMailData["Secret"][secretID];
    }
    //This is used to make Secret as read
    public void MarkSecretAsRead(int secretID)
    {
        // The secret must already be discovered. The write happens only on the first change to
        // read.
        if (!saveState.savedMailData["Secret"][secretID])
        {
            saveState.savedMailData["Secret"][secretID] = true;
            SaveToFile();
        }
    }
    //This is used to save building level info
    public void SaveBuildingLevel(BuildingNames buildingName, int level)
    {
        // Building levels are stored under the BuildingNames integer value and overwritten, not
        // raised. LoadBuildingLevel returns -1 for buildings never saved.
        if (!saveState.savedBuildingData.ContainsKey((int)buildingName))
        {
            saveState.savedBuildingData.Add((int)buildingName, level);
        }
        else
        {
            saveState.savedBuildingData[(int)buildingName] = level;
        }
        SaveToFile();
    }
    //This is used to set a buff in the save state
    public void SetStatBuffInfo(StatName stat, float amount)
    {
        // Overwrites the buff with the given amount and writes nothing. SaveStatBuffInfo, by
        // contrast, adds to the buff and saves.
        if (!saveState.savedStatBuffData.ContainsKey((int)stat))
        {
            saveState.savedStatBuffData.Add((int)stat, amount);
        }
        else
        {
            saveState.savedStatBuffData[(int)stat] = amount;
        }
    }
    //This is used to add buff to save file
    public void SaveStatBuffInfo(StatName stat, float amount)
    {
        if (!saveState.savedStatBuffData.ContainsKey((int)stat))
        {
            saveState.savedStatBuffData.Add((int)stat, amount);
        }
        else
        {
            // Amounts accumulate: a stored 0.1 plus 0.05 becomes 0.15. The first call for a stat
            // stores the amount as given.
            float dictAmount = saveState.savedStatBuffData[(int)stat];
            saveState.savedStatBuffData[(int)stat] = dictAmount + amount;
        }
        SaveToFile();
    }
    public void SaveGold()
    {
        // Gold is read from GameplayManager when this is called, rather than passed in.
        saveState.goldAmount = GameplayManager.instance.GetGoldAmount();
        SaveToFile();
    }
    //Saving and loading to a file
    public void SaveToFile()
    {
        // Each call serializes the whole state. File.Create truncates any existing file, so the
        // previous contents are replaced.
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream fileStream = File.Create(stateSavePath);
        formatter.Serialize(fileStream, saveState);
        fileStream.Close();
    }
    public void SaveBackup()
    {
        Debug.Log("Saving Backup");
        // Same format as SaveToFile but to the backup path. No binder is set because a binder only
        // affects how types are resolved when reading.
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream fileStream = File.Create(backupSaveStatePath);
        formatter.Serialize(fileStream, saveState);
        fileStream.Close();
    }
    /// <summary>
    /// Chooses which stored state wins. If both files exist, the main one is used unless its
    /// material dictionary is empty while the backup's is not; for example, main with 0 materials
    /// and backup with 12 gives the backup.
    /// </summary>
    void LoadFromFile()
    {
        // The backup is read first whenever it exists, even when the main file ends up being used.
        if (File.Exists(backupSaveStatePath))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // Every read sets SaveStateBinder, so each type name in the file is checked before any
            // object of that type is built.
            bf.Binder = new SaveStateBinder();
            FileStream fileBackup = File.Open(backupSaveStatePath, FileMode.Open);
            backupSaveState = (SaveState)bf.Deserialize(fileBackup);
            // InitializeDictionaries runs on each freshly read state before it is compared or
            // used.
            backupSaveState.InitializeDictionaries();
            fileBackup.Close();
            if (File.Exists(stateSavePath))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new SaveStateBinder();
                FileStream fileStream = File.Open(stateSavePath, FileMode.Open);
                saveState = (SaveState)formatter.Deserialize(fileStream);
                saveState.InitializeDictionaries();
                fileStream.Close();
                // The material count is the only comparison. No other field of the two states is
                // looked at.
                if (backupSaveState.savedMaterialData.Count != 0 && saveState.savedMaterialData.Count == 0)
                {
                    saveState = backupSaveState;
                }
                else
                {
                    // Dropping the reference lets the backup object be collected once the main
                    // file has won.
                    backupSaveState = null;
                }
            }
            else
            {
                // Only the backup exists, so it becomes the save and noSaveFileFound stays false.
                // The next SaveToFile recreates the main file from it.
                saveState = backupSaveState;
            }
        }
        else if (File.Exists(stateSavePath))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveStateBinder();
            FileStream fileStream = File.Open(stateSavePath, FileMode.Open);
            saveState = (SaveState)formatter.Deserialize(fileStream);
            saveState.InitializeDictionaries();
            fileStream.Close();
        }
        else
        {
            // Neither file exists, so saveState keeps the default from field initialization.
            noSaveFileFound = true;
        }

        // Preset progress is applied on top of whatever state was loaded. Entries not touched by
        // LoadLatestUnlocks keep their loaded values.
        if(isLocalizationMode)
        {
            LoadLatestUnlocks();
        }
    }

    //Only lets the save file contain the game's own types, simple values and generic collections of them
    internal sealed class SaveStateBinder : System.Runtime.Serialization.SerializationBinder
    {
        /// <summary>
        /// BinaryFormatter calls this for each type name in the stream. Returning a type lets it
        /// build objects of that type. Throwing aborts the whole Deserialize call, and the
        /// exception passes out of LoadFromFile and Awake, since neither catches it.
        /// </summary>
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType with "name, assembly" resolves the type. A null result means it was not
            // found, and it is rejected the same way as a disallowed type.
            System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new System.Runtime.Serialization.SerializationException("Unexpected type in save file: " + typeName);
            }
            return type;
        }
        /// <summary>
        /// Decides recursively. Arrays are judged by their element type, generics by every argument
        /// and then their open definition, and anything else by kind, assembly or namespace.
        /// </summary>
        private static bool IsAllowed(System.Type type)
        {
            if (type.IsArray)
            {
                // For example, int[][] checks int[], then int, and passes.
                return IsAllowed(type.GetElementType());
            }
            // Delegate types are rejected outright, including delegates declared in SaveState's
            // own assembly, because this test comes before the assembly test.
            if (typeof(System.Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            // For example, Dictionary<int, List<string>> checks int, then List<string> (string,
            // then List`1), then Dictionary`2, and passes on namespace.
            if (type.IsGenericType)
            {
                foreach (System.Type argument in type.GetGenericArguments())
                {
                    if (!IsAllowed(argument))
                    {
                        return false;
                    }
                }
                // After the arguments pass, the open definition is tested on its own. A generic
                // from another namespace or assembly therefore fails even when all its arguments
                // are allowed.
                type = type.GetGenericTypeDefinition();
            }
            // Simple values: every primitive, any enum, string, decimal and DateTime.
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(System.DateTime))
            {
                return true;
            }
            // Any non-delegate type compiled into the same assembly as SaveState passes, whatever
            // its fields hold. Its fields' types are still checked when their own names come
            // through BindToType.
            if (type.Assembly == typeof(SaveState).Assembly)
            {
                return true;
            }
            // All other types pass only if their namespace is System.Collections.Generic, for
            // example List`1 or Dictionary`2. The namespace match alone decides.
            return type.Namespace == "System.Collections.Generic";
        }
    }

    public Dictionary<string, bool> LoadUnlockedCharacters()
    {
        if(!saveState.savedPlayerData.ContainsKey("Characters"))
        {
            // Null, rather than an empty map, when no character has ever been saved, so callers
            // must check for it.
            return null;
        }
        return saveState.savedPlayerData["Characters"];
    }
    public bool IsCharacterUnlocked(CharacterClass className)
    {
        // Chef counts as unlocked without any saved entry.
        if(className == CharacterClass.Chef)
        {
            return true;
        }
        if (!saveState.savedPlayerData.ContainsKey("Characters"))
        {
            // A missing group and a missing name both read as locked.
            return false; 
        }
        if(!saveState.savedPlayerData["Characters"].ContainsKey(className.ToString()))
        {
            return false;
        }
        return saveState.savedPlayerData["Characters"][className.ToString()];
    }
    public bool IsMerchantUnlocked(MerchantType merchantType)
    {
        // A merchant with no entry, or whose entry LockMerchant set to false, reads as locked.
        if(!saveState.savedPlayerData.ContainsKey("Merchants"))
        {
            return false;
        }
        if (!saveState.savedPlayerData["Merchants"].ContainsKey(merchantType.ToString()))
        {
            return false;
        }
        return saveState.savedPlayerData["Merchants"][merchantType.ToString()];
    }
    public bool IsShipMerchantUnlocked(ShipMerchantType merchantType)
    {
        // Ship merchants are looked up only in their own group.
        if(!saveState.savedPlayerData.ContainsKey("ShipMerchants"))
        {
            return false;
        }
        if (!saveState.savedPlayerData["ShipMerchants"].ContainsKey(merchantType.ToString()))
        {
            return false;
        }
        return saveState.savedPlayerData["ShipMerchants"][merchantType.ToString()];
    }

    public void LoadMerchantEncounterChances(List<MerchantInfo> merchantsInfo)
    {
        // Each entry's encounterChance is overwritten from the saved chance for its type. Merchant
        // types without a case get the seller chance.
        for(int i = 0; i < merchantsInfo.Count; i++)
        {
            switch (merchantsInfo[i].merchantType)
            {
                case MerchantType.Merchant:
                    merchantsInfo[i].encounterChance = saveState.sellerChance;
                    break;
                case MerchantType.Trader:
                    merchantsInfo[i].encounterChance = saveState.traderChance;
                    break;
                case MerchantType.Dealer:
                    merchantsInfo[i].encounterChance = saveState.dealerChance;
                    break;
                default:
                    merchantsInfo[i].encounterChance = saveState.sellerChance;
                    break;
            }
        }
    }
    public void LoadShipMerchantEncounterChances(List<ShipMerchantInfo> merchantsInfo)
    {
        for (int i = 0; i < merchantsInfo.Count; i++)
        {
            switch (merchantsInfo[i].merchantType)
            {
                case ShipMerchantType.FloatingRestaurant:
                    merchantsInfo[i].encounterChance = saveState.floatingRestaurantChance;
                    break;
                case ShipMerchantType.FishTrader:
                    merchantsInfo[i].encounterChance = saveState.fishTraderChance;
                    break;
                default:
                    // Ship merchant types other than the two listed fall back to the fish trader
                    // chance.
                    merchantsInfo[i].encounterChance = saveState.fishTraderChance;
                    break;
            }
        }
    }

    public bool IsFoodSystemUnlocked()
    {
        return saveState.isFoodSystemUnlocked;
    }
    public void UnlockFoodSystem()
    {
        // The first unlock opens one food slot. Later calls do nothing and keep whatever slot
        // count was set since.
        if (!saveState.isFoodSystemUnlocked)
        {
            saveState.isFoodSystemUnlocked = true;
            saveState.amountOfFoodSlotsUnlocked = 1;
            SaveToFile();
        }
    }
    public void SaveAmountOfUnlockedFoodSlots(int amount, bool isFromLevelLogic = false)
    {
        // Sets the count outright. LoadSelectedFoodRecipes returns exactly this many entries.
        saveState.amountOfFoodSlotsUnlocked = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void UnDiscoverRecipe(int foodRecipeID)
    {
        // Removing the key makes the recipe undiscovered and locked in one step. A missing ID is
        // ignored without a write.
        if (saveState.savedFoodRecipeData.ContainsKey(foodRecipeID))
        {
            saveState.savedFoodRecipeData.Remove(foodRecipeID);
            SaveToFile();
        }
    }
    public void DiscoverRecipe(int foodRecipeID)
    {
        if (!saveState.savedFoodRecipeData.ContainsKey(foodRecipeID))
        {
            // Discovered recipes start locked (false).
            saveState.savedFoodRecipeData.Add(foodRecipeID, false);
            SaveToFile();
        }
    }
    public void UnlockRecipe(int foodRecipeID)
    {
        // Only a discovered recipe can be unlocked. Otherwise the call logs and nothing is saved.
        if (saveState.savedFoodRecipeData.ContainsKey(foodRecipeID))
        {
            saveState.savedFoodRecipeData[foodRecipeID] = true;
            // The running total is passed to the achievement check. The check is skipped when
            // SteamStatsManager has no instance, but the counter still rises and is saved.
            saveState.amountOfRecipesUnlocked++;
            if (SteamStatsManager.instance != null)
            {
                SteamStatsManager.instance.EarnUnlockedRecipesAchievement(saveState.amountOfRecipesUnlocked);
            }
            SaveToFile();
        }
        else
        {
            Debug.Log("Error: Trying to unlock Recipe not yet discovered");
        }
    }
    public void SaveSelectedFoodRecipesState(List<FoodSystemSlot> foodRecipeSlots)
    {
        // List position i is stored under key i, with -1 for an empty slot. For example, a list
        // holding recipe 7 then an empty slot gives {0: 7, 1: -1}. Keys at or beyond the list's
        // count keep their old values.
        for(int i = 0; i < foodRecipeSlots.Count; i++)
        {
            if(!saveState.savedSelectedFoodData.ContainsKey(i))
            {
                if (foodRecipeSlots[i].foodRecipe == null)
                {
                    saveState.savedSelectedFoodData.Add(i, -1);
                }
                else
                {
                    saveState.savedSelectedFoodData.Add(i, foodRecipeSlots[i].foodRecipe.foodRecipeID);
                }
            }
            else
            {
                if (foodRecipeSlots[i].foodRecipe == null)
                {
                    saveState.savedSelectedFoodData[i] = -1;
                }
                else
                {
                    saveState.savedSelectedFoodData[i] = foodRecipeSlots[i].foodRecipe.foodRecipeID;
                }
            }
        }
        // A single write after all slots are updated.
        SaveToFile();
    }

    public bool IsBlessingSystemUnlocked()
    {
        // Set by UnlockBlessingSystem. No method here sets it back to false.
        return saveState.isBlessingSystemUnlocked;
    }
    public void UnDiscoverStatue(int statueRecipeID)
    {
        // Removing the key makes the statue undiscovered and locked together.
        if (saveState.savedBlessingStatueData.ContainsKey(statueRecipeID))
        {
            saveState.savedBlessingStatueData.Remove(statueRecipeID);
            SaveToFile();
        }
    }
    public void UnlockBlessingSystem()
    {
        if (!saveState.isBlessingSystemUnlocked)
        {
            saveState.isBlessingSystemUnlocked = true;
            // The first unlock opens one statue slot.
            saveState.amountOfStatueSlotsUnlocked = 1;
            SaveToFile();
        }
    }
    public void SaveAmountOfUnlockedStatuesSlots(int amount, bool isFromLevelLogic = false)
    {
        // LoadSelectedBlessingStatues returns exactly this many entries.
        saveState.amountOfStatueSlotsUnlocked = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void DiscoverStatue(int statueID)
    {
        // New statues start discovered but locked.
        if (!saveState.savedBlessingStatueData.ContainsKey(statueID))
        {
            saveState.savedBlessingStatueData.Add(statueID, false);
            SaveToFile();
        }
    }
    public void UnlockStatue(int statueID)
    {
        // As with recipes, the statue must be discovered first, or only a log line results.
        if (saveState.savedBlessingStatueData.ContainsKey(statueID))
        {
            saveState.savedBlessingStatueData[statueID] = true;
            // The running total feeds the statue achievement, and CheckUnlockedStatuesAmount can
            // report it again later.
            saveState.amountOfStatuesUnlocked++;
            if (SteamStatsManager.instance != null)
            {
                SteamStatsManager.instance.EarnUnlockedStatuesAchievement(saveState.amountOfStatuesUnlocked);
            }
            SaveToFile();
        }
        else
        {
            Debug.Log("Error: Trying to unlock Recipe not yet discovered");
        }
    }
    public void CheckUnlockedStatuesAmount()
    {
        if (SteamStatsManager.instance != null)
        {
            // Re-reports the stored count to achievements without changing or saving anything.
            SteamStatsManager.instance.EarnUnlockedStatuesAchievement(saveState.amountOfStatuesUnlocked);
        }
    }
    public int CheckUnlockedCharactersAmount()
    {
        if (!saveState.savedPlayerData.ContainsKey("Characters"))
        {
            return 0;
        }
        // Counts the stored entries. Chef, which IsCharacterUnlocked treats as always unlocked, is
        // counted only if an entry was saved for it.
        return saveState.savedPlayerData["Characters"].Count;
    }
    public void SaveSelectedBlessingStatuesState(List<BlessingSystemSlot> blessingStatueSlots)
    {
        // Same slot layout as the food slots: key i holds the statue ID, or -1 when the slot is
        // empty.
        for (int i = 0; i < blessingStatueSlots.Count; i++)
        {
            if (!saveState.savedSelectedStatueData.ContainsKey(i))
            {
                if (blessingStatueSlots[i].blessingStatue == null)
                {
                    saveState.savedSelectedStatueData.Add(i, -1);
                }
                else
                {
                    saveState.savedSelectedStatueData.Add(i, blessingStatueSlots[i].blessingStatue.blessingStatueID);
                }
            }
            else
            {
                if (blessingStatueSlots[i].blessingStatue == null)
                {
                    saveState.savedSelectedStatueData[i] = -1;
                }
                else
                {
                    saveState.savedSelectedStatueData[i] = blessingStatueSlots[i].blessingStatue.blessingStatueID;
                }
            }
        }
        SaveToFile();
    }
    
    public bool IsElixirSystemUnlocked()
    {
        return saveState.isElixirSystemUnlocked;
    }
    public void UnlockElixirSystem()
    {
        if (!saveState.isElixirSystemUnlocked)
        {
            // The first unlock opens one elixir slot.
            saveState.isElixirSystemUnlocked = true;
            saveState.amountOfElixirSlotsUnlocked = 1;
            SaveToFile();
        }
    }
    public void LockElixirSystem()
    {
        // Only clears the flag in memory. Slot count and elixir data are kept, and the change
        // reaches disk with the next write from any other method.
        saveState.isElixirSystemUnlocked = false;
    }
    public void SaveAmountOfUnlockedElixirSlots(int amount)
    {
        // Unlike most count setters here, this has no isFromLevelLogic option and always writes.
        saveState.amountOfElixirSlotsUnlocked = amount;
        SaveToFile();
    }
    public void UnDiscoverElixir(int elixirID)
    {
        // Removing the key makes the elixir undiscovered and locked together.
        if (saveState.savedElixirData.ContainsKey(elixirID))
        {
            saveState.savedElixirData.Remove(elixirID);
            SaveToFile();
        }
    }
    public void DiscoverElixir(int elixirID)
    {
        if (!saveState.savedElixirData.ContainsKey(elixirID))
        {
            // New elixirs start discovered but locked.
            saveState.savedElixirData.Add(elixirID, false);
            SaveToFile();
        }
    }
    public void UnlockElixir(int elixirID)
    {
        if (saveState.savedElixirData.ContainsKey(elixirID))
        {
            saveState.savedElixirData[elixirID] = true;
            // The running total feeds the elixir achievement when SteamStatsManager exists.
            saveState.amountOfElixirsUnlocked++;
            if (SteamStatsManager.instance != null)
            {
                SteamStatsManager.instance.EarnUnlockedElixirsAchievement(saveState.amountOfElixirsUnlocked);
            }
            SaveToFile();
        }
        else
        {
            Debug.Log("Error: Trying to unlock Elixir not yet discovered");
        }
    }
    public void SaveSelectedElixirsState(List<ElixirSystemSlot> elixirSlots)
    {
        // Same slot layout as food and statues: key i holds the elixir ID, or -1 when the slot is
        // empty.
        for (int i = 0; i < elixirSlots.Count; i++)
        {
            if (!saveState.savedSelectedElixirData.ContainsKey(i))
            {
                if (elixirSlots[i].elixir == null)
                {
                    saveState.savedSelectedElixirData.Add(i, -1);
                }
                else
                {
                    saveState.savedSelectedElixirData.Add(i, elixirSlots[i].elixir.elixirID);
                }
            }
            else
            {
                if (elixirSlots[i].elixir == null)
                {
                    saveState.savedSelectedElixirData[i] = -1;
                }
                else
                {
                    saveState.savedSelectedElixirData[i] = elixirSlots[i].elixir.elixirID;
                }
            }
        }
        SaveToFile();
    }
    //This is used to check if the system is unlocked
    public bool IsWoodcuttingSystemUnlocked()
    {
        return saveState.isWoodcuttingSystemUnlocked;
    }
    public void UnlockWoodcuttingSystem()
    {
        if (!saveState.isWoodcuttingSystemUnlocked)
        {
            // The first unlock sets starting values: one area, one slot, 20 per run, a cap of 500
            // and a 0.25 extra-material chance. Later calls keep whatever the setters stored
            // since.
            saveState.isWoodcuttingSystemUnlocked = true;
            saveState.amountOfWoodcuttingAreasUnlocked = 1;
            saveState.amountOfWoodcuttingSlotsUnlocked = 1;
            saveState.woodCuttingSystemAmountPerRun = 20;
            saveState.woodCuttingSystemMaxAmount = 500;
            saveState.woodCuttingSystemExtraMaterialChance = 0.25f;
            SaveToFile();
        }
    }
    public void SetAmountOfUnlockedWoodcuttingAreas(int amount, bool isFromLevelLogic = false)
    {
        // Sets the count outright. LoadAmountOfUnlockedWoodcuttingAreas returns it as stored.
        saveState.amountOfWoodcuttingAreasUnlocked = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void SaveWoodcuttingSystemSlotsUnlocked(int amount, bool isFromLevelLogic = false)
    {
        // LoadWoodcuttingSavedData rebuilds exactly this many slots, so lowering it hides higher
        // slots without deleting their data.
        saveState.amountOfWoodcuttingSlotsUnlocked = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public int LoadAmountOfUnlockedWoodcuttingAreas()
    {
        return saveState.amountOfWoodcuttingAreasUnlocked;
    }
    public void SetWoodcuttingSystemAmountPerRun(int amount, bool isFromLevelLogic = false)
    {
        saveState.woodCuttingSystemAmountPerRun = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void SetWoodcuttingSystemMaxAmount(int amount, bool isFromLevelLogic = false)
    {
        saveState.woodCuttingSystemMaxAmount = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void SetWoodcuttingSystemExtraMaterialChance(float chance, bool isFromLevelLogic = false)
    {
        saveState.woodCuttingSystemExtraMaterialChance = chance;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void SaveWoodcuttingSystemVariables(List<WoodcuttingSlot> woodcuttingSlot)
    {
        // Slot i is stored as a one-entry map from gathering area ID to that area's material
        // amounts, and an idle slot stores area -1 with no materials. For example, slot 0
        // gathering in area 3, with materials 10 and 11 at 5 and 2, becomes {0: {3: {10: 5, 11:
        // 2}}}.
        for(int i = 0; i < woodcuttingSlot.Count; i++)
        {
            if(!saveState.savedWoodcuttingSystemData.ContainsKey(i))
            {
                if(woodcuttingSlot[i].currentGatheringArea == null)
                {
                    SerializableDictionary<int, SerializableDictionary<int, int>> gatheringData = new SerializableDictionary<int, SerializableDictionary<int, int>>
                    {
                        { -1, new SerializableDictionary<int, int>() }
                    };
                    saveState.savedWoodcuttingSystemData.Add(i, gatheringData);
                }
                else
                {
                    SerializableDictionary<int, int> gatheringItemsData = new SerializableDictionary<int, int>();
                    // Material j of the area pairs with collectedMaterialsAmount[j]. Both lists
                    // must line up in order, and the amount list must be at least as long as
                    // collectableMaterials.
                    for (int j = 0; j < woodcuttingSlot[i].currentGatheringArea.collectableMaterials.Count; j++)
                    {
                        gatheringItemsData.Add(woodcuttingSlot[i].currentGatheringArea.collectableMaterials[j].materialID, woodcuttingSlot[i].collectedMaterialsAmount[j]);
                    }
                    SerializableDictionary<int, SerializableDictionary<int, int>> gatheringData = new SerializableDictionary<int, SerializableDictionary<int, int>>
                    {
                        { woodcuttingSlot[i].currentGatheringArea.gatheringAreaID, gatheringItemsData }
                    };
                    saveState.savedWoodcuttingSystemData.Add(i, gatheringData);
                }
            }
            else
            {
                // Existing slots are replaced whole, so a slot that changes area loses the old
                // area's amounts.
                if (woodcuttingSlot[i].currentGatheringArea == null)
                {
                    SerializableDictionary<int, SerializableDictionary<int, int>> gatheringData = new SerializableDictionary<int, SerializableDictionary<int, int>>
                    {
                        { -1, new SerializableDictionary<int, int>() }
                    };
                    saveState.savedWoodcuttingSystemData[i] = gatheringData;
                }
                else
                {
                    SerializableDictionary<int, int> gatheringItemsData = new SerializableDictionary<int, int>();
                    for (int j = 0; j < woodcuttingSlot[i].currentGatheringArea.collectableMaterials.Count; j++)
                    {
                        gatheringItemsData.Add(woodcuttingSlot[i].currentGatheringArea.collectableMaterials[j].materialID, woodcuttingSlot[i].collectedMaterialsAmount[j]);
                    }
                    SerializableDictionary<int, SerializableDictionary<int, int>> gatheringData = new SerializableDictionary<int, SerializableDictionary<int, int>>
                    {
                        { woodcuttingSlot[i].currentGatheringArea.gatheringAreaID, gatheringItemsData }
                    };
                    saveState.savedWoodcuttingSystemData[i] = gatheringData;
                }
            }
        }
        // A single write after all slots are updated.
        SaveToFile();
    }
    public void SetWoodcuttingSystemGatheredAmount(List<SerializableDictionary<int, SerializableDictionary<int, int>>> gatheringData)
    {
        for (int i = 0; i < gatheringData.Count; i++)
        {
            // Replaces slots by position: element i of the list becomes slot i. Slots past the end
            // of the list are left unchanged.
            saveState.savedWoodcuttingSystemData[i] = gatheringData[i];
        }
        SaveToFile();
    }
    //This is used to check if the system is unlocked
    public bool IsFishingSystemUnlocked()
    {
        return saveState.isFishingSystemUnlocked;
    }
    public void UnlockFishingSystem()
    {
        if (!saveState.isFishingSystemUnlocked)
        {
            // The first unlock sets starting values: one area, one slot, 20 per run, a cap of 500,
            // a 0.25 big-fish chance and a 0.1 giant-fish chance.
            saveState.isFishingSystemUnlocked = true;
            saveState.amountOfFishingAreasUnlocked = 1;
            saveState.amountOfFishingSlotsUnlocked = 1;
            saveState.fishingSystemAmountPerRun = 20;
            saveState.fishingSystemMaxAmount = 500;
            saveState.fishingSystemBigFishChance = 0.25f;
            saveState.fishingSystemGiantFishChance = 0.1f;
            SaveToFile();
        }
    }
    public void LockFishingSystem()
    {
        // Unlike LockElixirSystem, this writes at once. Slots, areas and gathered data are kept.
        saveState.isFishingSystemUnlocked = false;
        SaveToFile();
    }
    public void SetAmountOfUnlockedFishingAreas(int amount, bool isFromLevelLogic = false)
    {
        // LoadAmountOfUnlockedFishingAreas returns this value as stored.
        saveState.amountOfFishingAreasUnlocked = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void SaveFishingSystemSlotsUnlocked(int amount, bool isFromLevelLogic = false)
    {
        // LoadFishingSavedData rebuilds exactly this many slots.
        saveState.amountOfFishingSlotsUnlocked = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public int LoadAmountOfUnlockedFishingAreas()
    {
        return saveState.amountOfFishingAreasUnlocked;
    }
    public void SetFishingSystemAmountPerRun(int amount, bool isFromLevelLogic = false)
    {
        saveState.fishingSystemAmountPerRun = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void SetFishingSystemMaxAmount(int amount, bool isFromLevelLogic = false)
    {
        saveState.fishingSystemMaxAmount = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void SetFishingSystemBigFishChance(float chance, bool isFromLevelLogic = false)
    {
        saveState.fishingSystemBigFishChance = chance;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void SetFishingSystemGiantFishChance(float chance, bool isFromLevelLogic = false)
    {
        saveState.fishingSystemGiantFishChance = chance;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    /// <summary>
    /// Fishing slots use the WoodcuttingSlot type and the same slot, area and material layout as
    /// woodcutting, stored in savedFishingSystemData.
    /// </summary>
    public void SaveFishingSystemVariables(List<WoodcuttingSlot> fishingSlot)
    {
        for (int i = 0; i < fishingSlot.Count; i++)
        {
            if (!saveState.savedFishingSystemData.ContainsKey(i))
            {
                if (fishingSlot[i].currentGatheringArea == null)
                {
                    SerializableDictionary<int, SerializableDictionary<int, int>> gatheringData = new SerializableDictionary<int, SerializableDictionary<int, int>>
                    {
                        { -1, new SerializableDictionary<int, int>() }
                    };
                    saveState.savedFishingSystemData.Add(i, gatheringData);
                }
                else
                {
                    SerializableDictionary<int, int> gatheringItemsData = new SerializableDictionary<int, int>();
                    // Material j pairs with collectedMaterialsAmount[j], as in the woodcutting
                    // version.
                    for (int j = 0; j < fishingSlot[i].currentGatheringArea.collectableMaterials.Count; j++)
                    {
                        gatheringItemsData.Add(fishingSlot[i].currentGatheringArea.collectableMaterials[j].materialID, fishingSlot[i].collectedMaterialsAmount[j]);
                    }
                    SerializableDictionary<int, SerializableDictionary<int, int>> gatheringData = new SerializableDictionary<int, SerializableDictionary<int, int>>
                    {
                        { fishingSlot[i].currentGatheringArea.gatheringAreaID, gatheringItemsData }
                    };
                    saveState.savedFishingSystemData.Add(i, gatheringData);
                }
            }
            else
            {
                if (fishingSlot[i].currentGatheringArea == null)
                {
                    SerializableDictionary<int, SerializableDictionary<int, int>> gatheringData = new SerializableDictionary<int, SerializableDictionary<int, int>>
                    {
                        { -1, new SerializableDictionary<int, int>() }
                    };
                    saveState.savedFishingSystemData[i] = gatheringData;
                }
                else
                {
                    SerializableDictionary<int, int> gatheringItemsData = new SerializableDictionary<int, int>();
                    for (int j = 0; j < fishingSlot[i].currentGatheringArea.collectableMaterials.Count; j++)
                    {
                        gatheringItemsData.Add(fishingSlot[i].currentGatheringArea.collectableMaterials[j].materialID, fishingSlot[i].collectedMaterialsAmount[j]);
                    }
                    SerializableDictionary<int, SerializableDictionary<int, int>> gatheringData = new SerializableDictionary<int, SerializableDictionary<int, int>>
                    {
                        { fishingSlot[i].currentGatheringArea.gatheringAreaID, gatheringItemsData }
                    };
                    saveState.savedFishingSystemData[i] = gatheringData;
                }
            }
        }
        SaveToFile();
    }
    public void SetFishingSystemGatheredAmount(List<SerializableDictionary<int, SerializableDictionary<int, int>>> gatheringData)
    {
        for (int i = 0; i < gatheringData.Count; i++)
        {
            // Element i replaces fishing slot i. Slots past the list are untouched.
            saveState.savedFishingSystemData[i] = gatheringData[i];
        }
        SaveToFile();
    }

    //This is used to check if the system is unlocked
    public bool IsFarmingSystemUnlocked()
    {
        return saveState.isFarmingSystemUnlocked;
    }
    public void UnlockFarmingSystem()
    {
        if (!saveState.isFarmingSystemUnlocked)
        {
            // The first unlock sets starting values: 5 crops, one slot, 20 per run, a cap of 500
            // and a 0.05 double chance.
            saveState.isFarmingSystemUnlocked = true;
            saveState.amountOfCropsUnlocked = 5;
            saveState.amountOfFarmingSlotsUnlocked = 1;
            saveState.farmingSystemAmountPerRun = 20;
            saveState.farmingSystemMaxAmount = 500;
            saveState.farmingSystemDoubleChance = 0.05f;
            SaveToFile();
        }
    }
    public void LockFarmingSystem()
    {
        // Clears only the flag and writes. Crop count and slot data are kept.
        saveState.isFarmingSystemUnlocked = false;
        SaveToFile();
    }
    public void SetAmountOfUnlockedCrops(int amount, bool isFromLevelLogic = false)
    {
        // LoadAmountOfCropsUnlocked returns this count as stored.
        saveState.amountOfCropsUnlocked = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void SaveFarmingSystemSlotsUnlocked(int amount, bool isFromLevelLogic = false)
    {
        // LoadFarmingSavedData rebuilds exactly this many slots.
        saveState.amountOfFarmingSlotsUnlocked = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public int LoadAmountOfCropsUnlocked()
    {
        return saveState.amountOfCropsUnlocked;
    }
    public void SetFarmingSystemAmountPerRun(int amount, bool isFromLevelLogic = false)
    {
        saveState.farmingSystemAmountPerRun = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void SetFarmingSystemMaxAmount(int amount, bool isFromLevelLogic = false)
    {
        saveState.farmingSystemMaxAmount = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void SetFarmingSystemDoubleChance(float amount, bool isFromLevelLogic = false)
    {
        saveState.farmingSystemDoubleChance = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    /// <summary>
    /// Farming slots also use the WoodcuttingSlot type, with the same slot, area and material
    /// layout, stored in savedFarmingSystemData.
    /// </summary>
    public void SaveFarmingSystemVariables(List<WoodcuttingSlot> farmingSlot)
    {
        for (int i = 0; i < farmingSlot.Count; i++)
        {
            if (!saveState.savedFarmingSystemData.ContainsKey(i))
            {
                if (farmingSlot[i].currentGatheringArea == null)
                {
                    SerializableDictionary<int, SerializableDictionary<int, int>> gatheringData = new SerializableDictionary<int, SerializableDictionary<int, int>>
                    {
                        { -1, new SerializableDictionary<int, int>() }
                    };
                    saveState.savedFarmingSystemData.Add(i, gatheringData);
                }
                else
                {
                    SerializableDictionary<int, int> gatheringItemsData = new SerializableDictionary<int, int>();
                    // Material j pairs with collectedMaterialsAmount[j], as in the other gathering
                    // systems.
                    for (int j = 0; j < farmingSlot[i].currentGatheringArea.collectableMaterials.Count; j++)
                    {
                        gatheringItemsData.Add(farmingSlot[i].currentGatheringArea.collectableMaterials[j].materialID, farmingSlot[i].collectedMaterialsAmount[j]);
                    }
                    SerializableDictionary<int, SerializableDictionary<int, int>> gatheringData = new SerializableDictionary<int, SerializableDictionary<int, int>>
                    {
                        { farmingSlot[i].currentGatheringArea.gatheringAreaID, gatheringItemsData }
                    };
                    saveState.savedFarmingSystemData.Add(i, gatheringData);
                }
            }
            else
            {
                if (farmingSlot[i].currentGatheringArea == null)
                {
                    SerializableDictionary<int, SerializableDictionary<int, int>> gatheringData = new SerializableDictionary<int, SerializableDictionary<int, int>>
                    {
                        { -1, new SerializableDictionary<int, int>() }
                    };
                    saveState.savedFarmingSystemData[i] = gatheringData;
                }
                else
                {
                    SerializableDictionary<int, int> gatheringItemsData = new SerializableDictionary<int, int>();
                    for (int j = 0; j < farmingSlot[i].currentGatheringArea.collectableMaterials.Count; j++)
                    {
                        gatheringItemsData.Add(farmingSlot[i].currentGatheringArea.collectableMaterials[j].materialID, farmingSlot[i].collectedMaterialsAmount[j]);
                    }
                    SerializableDictionary<int, SerializableDictionary<int, int>> gatheringData = new SerializableDictionary<int, SerializableDictionary<int, int>>
                    {
                        { farmingSlot[i].currentGatheringArea.gatheringAreaID, gatheringItemsData }
                    };
                    saveState.savedFarmingSystemData[i] = gatheringData;
                }
            }
        }
        SaveToFile();
    }
    public void SetFarmingSystemGatheredAmount(List<SerializableDictionary<int, SerializableDictionary<int, int>>> gatheringData)
    {
        for (int i = 0; i < gatheringData.Count; i++)
        {
            // Element i replaces farming slot i. Slots past the list are untouched.
            saveState.savedFarmingSystemData[i] = gatheringData[i];
        }
        SaveToFile();
    }
    public void SetFinancingSystemMaxInvestAmount(int amount, bool isFromLevelLogic = false)
    {
        // Financing has no unlock method here. Its four values change only through these setters.
        saveState.financingSystemMaxInvestAmount = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void SetFinancingSystemAmountCollected(int amount, bool isFromLevelLogic = false)
    {
        // Stored in financingSystemCurrentGoldAmount and read back by
        // LoadFinancingSystemCollectedAmount.
        saveState.financingSystemCurrentGoldAmount = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void SetFinancingSystemAmountPerRun(float amount, bool isFromLevelLogic = false)
    {
        // The only financing value stored as a float.
        saveState.financingSystemAmountPerRun = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void SetFinancingSystemMaxAmount(int amount, bool isFromLevelLogic = false)
    {
        saveState.financingSystemMaxAmount = amount;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void UnlockSmithingSystem()
    {
        if (!saveState.isSmithingSystemUnlocked)
        {
            // The achievement is raised before the flag is set, and only on the first unlock. It
            // is skipped when SteamStatsManager has no instance.
            if (SteamStatsManager.instance != null)
            {
                SteamStatsManager.instance.EarnUnlockedSystemAchievement("SmithingSystem");
            }
            saveState.isSmithingSystemUnlocked = true;
            saveState.smithingSystemLevel = 1;
            SaveToFile();
        }
    }
    public void LockSmithingSystem()
    {
        saveState.isSmithingSystemUnlocked = false;
        // Locking also sets the level back to 1, so locking and unlocking again restarts at level
        // 1. Per-class weapon data is kept.
        saveState.smithingSystemLevel = 1;
        SaveToFile();
    }
    public bool IsSmithingSystemUnlocked()
    {
        return saveState.isSmithingSystemUnlocked;
    }
    public void SetSmithingSystemLevel(int level, bool isFromLevelLogic = false)
    {
        // Sets the level outright, without checking that it is higher than the stored one.
        saveState.smithingSystemLevel = level;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }

    public void SetSmithingSystemWeaponLevel(CharacterClass characterClass, int weaponLevel)
    {
        // Per-class values are keyed by the CharacterClass name and not written here. They reach
        // disk with the next SaveToFile from any other method, such as SaveBeforeExit.
        if (!saveState.savedSmithingSystemWeaponLevels.ContainsKey(characterClass.ToString()))
        {
            saveState.savedSmithingSystemWeaponLevels.Add(characterClass.ToString(), weaponLevel);
        }
        else
        {
            saveState.savedSmithingSystemWeaponLevels[characterClass.ToString()] = weaponLevel;
        }
    }
    public void SetSmithingSystemSkillPointAmount(CharacterClass characterClass, int skillPointAmount)
    {
        // Skill points are stored per class beside the weapon level, also without a write.
        if (!saveState.savedSmithingSystemWeaponSkillPoints.ContainsKey(characterClass.ToString()))
        {
            saveState.savedSmithingSystemWeaponSkillPoints.Add(characterClass.ToString(), skillPointAmount);
        }
        else
        {
            saveState.savedSmithingSystemWeaponSkillPoints[characterClass.ToString()] = skillPointAmount;
        }
    }
    public void SetSmithingSystemSkills(CharacterClass characterClass, SerializableDictionary<int, int> skillsList)
    {
        // Stores the given dictionary under the class name, replacing any earlier one. The file is
        // not written here.
        if (!saveState.savedSmithingSystemSkillsData.ContainsKey(characterClass.ToString()))
        {
            saveState.savedSmithingSystemSkillsData.Add(characterClass.ToString(), skillsList);
        }
        else
        {

            saveState.savedSmithingSystemSkillsData[characterClass.ToString()] = skillsList;
        }
    }
    public int LoadSmithingSystemLevel()
    {
        return saveState.smithingSystemLevel;
    }
    public int LoadSmithingSystemWeaponLevel(CharacterClass characterClass)
    {
        if (!saveState.savedSmithingSystemWeaponLevels.ContainsKey(characterClass.ToString()))
        {
            // A class never set reads as weapon level 0.
            return 0;
        }
        else
        {
            return saveState.savedSmithingSystemWeaponLevels[characterClass.ToString()];
        }
    }
    public int LoadSmithingSystemSkillPointAmount(CharacterClass characterClass)
    {
        if (!saveState.savedSmithingSystemWeaponSkillPoints.ContainsKey(characterClass.ToString()))
        {
            return 0;
        }
        else
        {
            return saveState.savedSmithingSystemWeaponSkillPoints[characterClass.ToString()];
        }
    }
    public SerializableDictionary<int, int> LoadSmithingSystemSkills(CharacterClass characterClass)
    {
        if (!saveState.savedSmithingSystemSkillsData.ContainsKey(characterClass.ToString()))
        {
            // A class with no saved skills gets a new empty dictionary that is not stored. Entries
            // added to it are saved only if it is passed back through SetSmithingSystemSkills.
            return new SerializableDictionary<int, int>();
        }
        else
        {
            return saveState.savedSmithingSystemSkillsData[characterClass.ToString()];
        }
    }
    public void UnlockWeavingSystem()
    {
        if (!saveState.isWeavingSystemUnlocked)
        {
            if (SteamStatsManager.instance != null)
            {
                // As with smithing, the achievement comes first and only on the first unlock.
                SteamStatsManager.instance.EarnUnlockedSystemAchievement("WeavingSystem");
            }
            saveState.isWeavingSystemUnlocked = true;
            saveState.weavingSystemLevel = 1;
            SaveToFile();
        }
    }
    public void LockWeavingSystem()
    {
        saveState.isWeavingSystemUnlocked = false;
        // Locking sets the weaving level back to 1 and keeps the per-class clothing data.
        saveState.weavingSystemLevel = 1;
        SaveToFile();
    }
    public bool IsWeavingSystemUnlocked()
    {
        return saveState.isWeavingSystemUnlocked;
    }
    public void SetWeavingSystemLevel(int level, bool isFromLevelLogic = false)
    {
        saveState.weavingSystemLevel = level;
        if (!isFromLevelLogic)
        {
            SaveToFile();
        }
    }
    public void SetWeavingSystemClothingLevel(CharacterClass characterClass, int clothingLevel)
    {
        // Per-class clothing levels are keyed by class name and kept in memory until a later
        // write.
        if (!saveState.savedWeavingSystemClothingLevels.ContainsKey(characterClass.ToString()))
        {
            saveState.savedWeavingSystemClothingLevels.Add(characterClass.ToString(), clothingLevel);
        }
        else
        {
            saveState.savedWeavingSystemClothingLevels[characterClass.ToString()] = clothingLevel;
        }
    }
    public void SetWeavingSystemSkillPointAmount(CharacterClass characterClass, int skillPointAmount)
    {
        // Stored per class without a write, like the smithing skill points.
        if (!saveState.savedWeavingSystemClothingSkillPoints.ContainsKey(characterClass.ToString()))
        {
            saveState.savedWeavingSystemClothingSkillPoints.Add(characterClass.ToString(), skillPointAmount);
        }
        else
        {
            saveState.savedWeavingSystemClothingSkillPoints[characterClass.ToString()] = skillPointAmount;
        }
    }
    public void SetWeavingSystemSkills(CharacterClass characterClass, SerializableDictionary<int, int> skillsList)
    {
        if (!saveState.savedWeavingSystemSkillsData.ContainsKey(characterClass.ToString()))
        {
            saveState.savedWeavingSystemSkillsData.Add(characterClass.ToString(), skillsList);
        }
        else
        {

            saveState.savedWeavingSystemSkillsData[characterClass.ToString()] = skillsList;
        }
        // Logs on each call. Like the smithing setter, it does not write the file.
        Debug.Log("Saved weaving skills");
    }
    public int LoadWeavingSystemLevel()
    {
        return saveState.weavingSystemLevel;
    }
    public int LoadWeavingSystemWeaponLevel(CharacterClass characterClass)
    {
        // Returns the stored clothing level for the class, or 0 when none was set.
        if (!saveState.savedWeavingSystemClothingLevels.ContainsKey(characterClass.ToString()))
        {
            return 0;
        }
        else
        {
            return saveState.savedWeavingSystemClothingLevels[characterClass.ToString()];
        }
    }
    public int LoadWeavingSystemSkillPointAmount(CharacterClass characterClass)
    {
        if (!saveState.savedWeavingSystemClothingSkillPoints.ContainsKey(characterClass.ToString()))
        {
            return 0;
        }
        else
        {
            return saveState.savedWeavingSystemClothingSkillPoints[characterClass.ToString()];
        }
    }
    public SerializableDictionary<int, int> LoadWeavingSystemSkills(CharacterClass characterClass)
    {
        if (!saveState.savedWeavingSystemSkillsData.ContainsKey(characterClass.ToString()))
        {
            // The returned empty dictionary is not stored, as in LoadSmithingSystemSkills.
            return new SerializableDictionary<int, int>();
        }
        else
        {
            return saveState.savedWeavingSystemSkillsData[characterClass.ToString()];
        }
    }
    public int LoadAmountOfFoodSystemSlotsUnlocked()
    {
        return saveState.amountOfFoodSlotsUnlocked;
    }
    public List<int> LoadSelectedFoodRecipes()
    {
        List<int> foodRecipeSlots = new List<int>();
        // Builds one entry per unlocked slot. For example, 3 slots with only key 0 saved as 7 give
        // [7, -1, -1], and stored keys at or above the slot count are ignored.
        for(int i = 0; i < saveState.amountOfFoodSlotsUnlocked; i++)
        {

            if(!saveState.savedSelectedFoodData.ContainsKey(i))
            {
                foodRecipeSlots.Add(-1);
            }
            else
            {
                foodRecipeSlots.Add(saveState.savedSelectedFoodData[i]);
            }
        }
        return foodRecipeSlots;
    }
    public int LoadAmountOfBlessingSystemSlotsUnlocked()
    {
        return saveState.amountOfStatueSlotsUnlocked;
    }
    public List<int> LoadSelectedBlessingStatues()
    {
        List<int> blessingStatueSlots = new List<int>();
        // Same rule as the food slots: one entry per unlocked statue slot, with -1 for any slot
        // never saved.
        for (int i = 0; i < saveState.amountOfStatueSlotsUnlocked; i++)
        {

            if (!saveState.savedSelectedStatueData.ContainsKey(i))
            {
                blessingStatueSlots.Add(-1);
            }
            else
            {
                blessingStatueSlots.Add(saveState.savedSelectedStatueData[i]);
            }
        }
        return blessingStatueSlots;
    }
    public int LoadAmountOfElixirSystemSlotsUnlocked()
    {
        return saveState.amountOfElixirSlotsUnlocked;
    }
    public List<int> LoadSelectedElixirs()
    {
        List<int> elixirSlots = new List<int>();
        // One entry per unlocked elixir slot, with -1 for any slot never saved.
        for (int i = 0; i < saveState.amountOfElixirSlotsUnlocked; i++)
        {

            if (!saveState.savedSelectedElixirData.ContainsKey(i))
            {
                elixirSlots.Add(-1);
            }
            else
            {
                elixirSlots.Add(saveState.savedSelectedElixirData[i]);
            }
        }
        return elixirSlots;
    }
    public int LoadWoodcuttingSystemSlotsUnlocked()
    {
        return saveState.amountOfWoodcuttingSlotsUnlocked;
    }
    public int LoadWoodcuttingSystemAmountPerRun()
    {
        return saveState.woodCuttingSystemAmountPerRun;
    }
    public int LoadWoodcuttingSystemMaxAmount()
    {
        return saveState.woodCuttingSystemMaxAmount;
    }
    public float LoadWoodcuttingSystemExtraMaterialChance()
    {
        return saveState.woodCuttingSystemExtraMaterialChance;
    }
    public SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>> LoadWoodcuttingSavedData()
    {
        SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>> gatheringData = new SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>>();
        // Rebuilds slot, then area, then materials for each unlocked slot only. A slot never saved
        // gets the idle form {-1: {}}.
        for (int i = 0; i < saveState.amountOfWoodcuttingSlotsUnlocked; i++)
        {
            if(!saveState.savedWoodcuttingSystemData.ContainsKey(i))
            {
                SerializableDictionary<int, SerializableDictionary<int, int>> gatheringDictionary = new SerializableDictionary<int, SerializableDictionary<int, int>>();
                gatheringDictionary.Add(-1, new SerializableDictionary<int, int>());
                gatheringData.Add(i, gatheringDictionary);
            }
            else
            {
                // The save methods store exactly one area per slot, so this loop adds one entry
                // under slot index i.
                foreach (KeyValuePair<int, SerializableDictionary<int, int>> gatheringArea in saveState.savedWoodcuttingSystemData[i])
                {
                    SerializableDictionary<int, SerializableDictionary<int, int>> gatheringDictionary = new SerializableDictionary<int, SerializableDictionary<int, int>>();
                    gatheringDictionary.Add(gatheringArea.Key, gatheringArea.Value);
                    gatheringData.Add(i, gatheringDictionary);
                }
            }
        }
        return gatheringData;
    }
    public int LoadFishingSystemSlotsUnlocked()
    {
        return saveState.amountOfFishingSlotsUnlocked;
    }
    public int LoadFishingSystemAmountPerRun()
    {
        return saveState.fishingSystemAmountPerRun;
    }
    public int LoadFishingSystemMaxAmount()
    {
        return saveState.fishingSystemMaxAmount;
    }
    public float LoadFishingSystemBigFishChance()
    {
        return saveState.fishingSystemBigFishChance;
    }
    public float LoadFishingSystemGiantFishChance()
    {
        return saveState.fishingSystemGiantFishChance;
    }
    public SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>> LoadFishingSavedData()
    {
        SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>> gatheringData = new SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>>();
        // Same rebuild as woodcutting, limited to the unlocked fishing slots.
        for (int i = 0; i < saveState.amountOfFishingSlotsUnlocked; i++)
        {
            if (!saveState.savedFishingSystemData.ContainsKey(i))
            {
                SerializableDictionary<int, SerializableDictionary<int, int>> gatheringDictionary = new SerializableDictionary<int, SerializableDictionary<int, int>>();
                gatheringDictionary.Add(-1, new SerializableDictionary<int, int>());
                gatheringData.Add(i, gatheringDictionary);
            }
            else
            {

                foreach (KeyValuePair<int, SerializableDictionary<int, int>> gatheringArea in saveState.savedFishingSystemData[i])
                {
                    SerializableDictionary<int, SerializableDictionary<int, int>> gatheringDictionary = new SerializableDictionary<int, SerializableDictionary<int, int>>();
                    gatheringDictionary.Add(gatheringArea.Key, gatheringArea.Value);
                    gatheringData.Add(i, gatheringDictionary);
                }
            }
        }
        return gatheringData;
    }
    public int LoadFarmingSystemSlotsUnlocked()
    {
        return saveState.amountOfFarmingSlotsUnlocked;
    }
    public int LoadFarmingSystemAmountPerRun()
    {
        return saveState.farmingSystemAmountPerRun;
    }
    public int LoadFarmingSystemMaxAmount()
    {
        return saveState.farmingSystemMaxAmount;
    }
    public float LoadFarmingSystemDoubleChance()
    {
        return saveState.farmingSystemDoubleChance;
    }
    public SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>> LoadFarmingSavedData()
    {
        SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>> gatheringData = new SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>>();
        // Same rebuild as woodcutting, limited to the unlocked farming slots.
        for (int i = 0; i < saveState.amountOfFarmingSlotsUnlocked; i++)
        {
            if (!saveState.savedFarmingSystemData.ContainsKey(i))
            {
                SerializableDictionary<int, SerializableDictionary<int, int>> gatheringDictionary = new SerializableDictionary<int, SerializableDictionary<int, int>>();
                gatheringDictionary.Add(-1, new SerializableDictionary<int, int>());
                gatheringData.Add(i, gatheringDictionary);
            }
            else
            {
                foreach (KeyValuePair<int, SerializableDictionary<int, int>> gatheringArea in saveState.savedFarmingSystemData[i])
                {
                    SerializableDictionary<int, SerializableDictionary<int, int>> gatheringDictionary = new SerializableDictionary<int, SerializableDictionary<int, int>>();
                    gatheringDictionary.Add(gatheringArea.Key, gatheringArea.Value);
                    gatheringData.Add(i, gatheringDictionary);
                }
            }
        }
        return gatheringData;
    }
    public int LoadFinancingSystemMaxInvestAmount()
    {
        return saveState.financingSystemMaxInvestAmount;
    }
    public int LoadFinancingSystemCollectedAmount()
    {
        return saveState.financingSystemCurrentGoldAmount;
    }
    public float LoadFinancingSystemAmountPerRun()
    {
        return saveState.financingSystemAmountPerRun;
    }
    public int LoadFinancingSystemMaxAmount()
    {
        return saveState.financingSystemMaxAmount;
    }
    public float LoadMerchantEncounterChance()
    {
        return saveState.merchantEncounterChance;
    }
    public float LoadMerchantSaleChance()
    {
        return saveState.merchantSaleChance;
    }
    public float LoadShipMerchantEncounterChance()
    {
        return saveState.shipMerchantEncounterChance;
    }
    #region Level Logic Save
    public float LoadStageBuffChance()
    {
        return saveState.stageBuffChance;
    }
    public void LoadStageBuffChances(List<StageBuffInfo> stageBuffsInfo)
    {
        for (int i = 0; i < stageBuffsInfo.Count; i++)
        {
            // Each entry's buffChance is overwritten from the saved chance for its buff type.
            // Types without a case get 0, so they never roll.
            switch (stageBuffsInfo[i].buffType)
            {
                case StageBuff.Gold:
                    stageBuffsInfo[i].buffChance = saveState.goldStageBuffChance;
                    break;
                case StageBuff.Material:
                    stageBuffsInfo[i].buffChance = saveState.materialStageBuffChance;
                    break;
                case StageBuff.Field:
                    stageBuffsInfo[i].buffChance = saveState.fieldMaterialStageBuffChance;
                    break;
                default:
                    stageBuffsInfo[i].buffChance = 0;
                    break;
            }
            
        }
    }
    public Dictionary<int, int> LoadMaterialInfo()
    {
        // Stored negative amounts are reset to 0 in the saved data itself before the dictionary is
        // returned. The loop runs over a copied key list so the dictionary is not changed while it
        // is being enumerated.
        List<int> materialsToReset = new List<int>(saveState.savedMaterialData.Keys);
        foreach(int key in materialsToReset)
        {
            if(saveState.savedMaterialData[key] < 0)
            {
                saveState.savedMaterialData[key] = 0;
            }
        }
        return saveState.savedMaterialData;
    }
    //This is used to load area state
    public int LoadAreaState(int areaIndex)
    {
        if (!saveState.savedAreaData.ContainsKey(areaIndex))
        {
            // -1 marks an area never saved, distinct from any stored StageState value.
            return -1;
        }
        return saveState.savedAreaData[areaIndex];
    }
    //This is used to load level stage state
    public int LoadStageState(int areaIndex, int stageIndex)
    {
        if(!saveState.savedStageData.ContainsKey(areaIndex))
        {
            // -1 covers both a missing area and a missing stage.
            return -1;
        }
        if (!saveState.savedStageData[areaIndex].ContainsKey(stageIndex))
        {
            return -1;
        }
        return saveState.savedStageData[areaIndex][stageIndex];
    }
    //This is used to save the info of which class beat the stage and on which difficulty to the file
    public void SaveStageCompleteCharacterState(int areaIndex, int stageIndex, CharacterClass characterClass, DifficultySetting difficulty)
    {
        if(!saveState.savedStageCompleteCharacterData.ContainsKey(areaIndex))
        {
            // Data nests area, then stage, then class number, then difficulty number. The first
            // win at a given level builds the missing layers around the new pair.
            SerializableDictionary<int, int> classData = new SerializableDictionary<int, int>() { { (int)characterClass, (int)difficulty } };
            SerializableDictionary<int, SerializableDictionary<int, int>> stageData = new SerializableDictionary<int, SerializableDictionary<int, int>>() { { stageIndex, classData } };
            saveState.savedStageCompleteCharacterData.Add(areaIndex, stageData);
        }
        else
        {
            if(!saveState.savedStageCompleteCharacterData[areaIndex].ContainsKey(stageIndex))
            {
                SerializableDictionary<int, int> classData = new SerializableDictionary<int, int>() { { (int)characterClass, (int)difficulty } };
                saveState.savedStageCompleteCharacterData[areaIndex].Add(stageIndex, classData);
            }
            else
            {
                if(!saveState.savedStageCompleteCharacterData[areaIndex][stageIndex].ContainsKey((int)characterClass))
                {
                    saveState.savedStageCompleteCharacterData[areaIndex][stageIndex].Add((int)characterClass, (int)difficulty);
                }
                else
                {
                    // A class's recorded difficulty only moves up the order Easy, Normal, Hard,
                    // Malignous. A stored Normal with a new Easy win stays Normal, and with a new
                    // Hard win becomes Hard. A stored Malignous, or any value outside the three
                    // cases, is never replaced.
                    DifficultySetting oldDifficulty = (DifficultySetting)saveState.savedStageCompleteCharacterData[areaIndex][stageIndex][(int)characterClass];
                    switch (oldDifficulty)
                    {
                        case DifficultySetting.Easy:
                            if(difficulty == DifficultySetting.Normal || difficulty == DifficultySetting.Hard || difficulty == DifficultySetting.Malignous)
                            {
                                saveState.savedStageCompleteCharacterData[areaIndex][stageIndex][(int)characterClass] = (int)difficulty;
                            }
                            break;
                        case DifficultySetting.Normal:
                            if (difficulty == DifficultySetting.Hard || difficulty == DifficultySetting.Malignous)
                            {
                                saveState.savedStageCompleteCharacterData[areaIndex][stageIndex][(int)characterClass] = (int)difficulty;
                            }
                            break;
                        case DifficultySetting.Hard:
                            if (difficulty == DifficultySetting.Malignous)
                            {
                                saveState.savedStageCompleteCharacterData[areaIndex][stageIndex][(int)characterClass] = (int)difficulty;
                            }
                            break;
                    }
                }
            }
        }
        // Writes on every call, even when the stored difficulty did not change.
        SaveToFile();
    }
    //This is used to get info of which class beat the stage and on which difficulty
    public SerializableDictionary<int, int> LoadStageCompleteCharacterState(int areaIndex, int stageIndex)
    {
        if(!saveState.savedStageCompleteCharacterData.ContainsKey(areaIndex))
        {
            // An unknown area or stage returns a new empty dictionary that is not stored.
            return new SerializableDictionary<int, int>();
        }
        if(!saveState.savedStageCompleteCharacterData[areaIndex].ContainsKey(stageIndex))
        {
            return new SerializableDictionary<int, int>();
        }
        return saveState.savedStageCompleteCharacterData[areaIndex][stageIndex];
    }
    //This is used to get the dictionary with all saved stat buffs
    public Dictionary<int, float> LoadAllBuffInfo()
    {
        return saveState.savedStatBuffData;
    }
    //This is used to get buffs
    public float LoadBuffInfo(StatName stat)
    {
        // Stats never buffed read as 0.
        if (saveState.savedStatBuffData.ContainsKey((int)stat))
        {
            return saveState.savedStatBuffData[(int)stat];
        }
        return 0;
    }
    //This is used to get building level info
    public int LoadBuildingLevel(BuildingNames buildingName)
    {
        if (saveState.savedBuildingData.ContainsKey((int)buildingName))
        {
            return saveState.savedBuildingData[(int)buildingName];
        }
        // -1 marks a building never saved, so level 0 remains a valid stored level.
        return -1;
    }
    //This is used to get material info
    public int LoadMaterialAmount(int materialID)
    {
        if (saveState.savedMaterialData.ContainsKey(materialID))
        {
            // Clamps a stored negative amount to 0 in place before returning it. Unknown materials
            // read as 0 but stay unknown to IsMaterialKnown.
            if(saveState.savedMaterialData[materialID] < 0)
            {
                saveState.savedMaterialData[materialID] = 0;
            }
            return saveState.savedMaterialData[materialID];
        }
        return 0;
    }
    public int LoadGoldAmount()
    {
        return saveState.goldAmount;
    }
    public int LoadMaxGold()
    {
        if (ignoreSaveState)
        {
            // When the save state is ignored, 99999 replaces the saved cap.
            return 99999;
        }
        return saveState.maxGold;
    }
    public void SetTutorialStatus(TutorialTypes tutorialType, bool status)
    {
        switch (tutorialType)
        {
            // FirstAuto also marks the skill swap tutorial. SkillSwap has no case of its own, so a
            // call with it only rewrites the file.
            case TutorialTypes.FirstAuto:
                saveState.alreadySawAutoTutorial = status;
                saveState.alreadySawSkillSwapTutorial = status;
                break;
            case TutorialTypes.FirstFieldMaterial:
                saveState.alreadySawFieldMaterialTutorial = status;
                break;
            case TutorialTypes.SecretExits:
                saveState.alreadySawSecretExitTutorial = status;
                break;
            case TutorialTypes.FoodSystem:
                saveState.alreadySawFoodSytemTutorial = status;
                break;
            case TutorialTypes.BlessingSystem:
                saveState.alreadySawBlessingSystemTutorial = status;
                break;
            case TutorialTypes.Woodgathering:
                saveState.alreadySawWoodgatheringTutorial = status;
                break;
            case TutorialTypes.Financing:
                saveState.alreadySawFinancingTutorial = status;
                break;
            case TutorialTypes.FishingSystem:
                saveState.alreadySawFishingTutorial = status;
                break;
            case TutorialTypes.RodrigoFishing:
                saveState.alreadySawRodrigoFishingTutorial = status;
                break;
            case TutorialTypes.VillageUpgrade:
                saveState.alreadySawVillageUpgradeTutorial = status;
                break;
            case TutorialTypes.ForestSwamp:
                saveState.alreadySawForestSwampTutorial = status;
                break;
            case TutorialTypes.HotSand:
                saveState.alreadySawHotSandTutorial = status;
                break;
            case TutorialTypes.Adventurers:
                saveState.alreadySawAdventurersTutorial = status;
                break;
            case TutorialTypes.WeavingSystem:
                saveState.alreadySawWeavingTutorial = status;
                break;
            case TutorialTypes.SmithingSystem:
                saveState.alreadySawSmithingTutorial = status;
                break;
            case TutorialTypes.ElixirSystem:
                saveState.alreadySawElixirSystemTutorial = status;
                break;
            case TutorialTypes.UnavoidableAttack:
                saveState.alreadySawUnavoidableAttackTutorial = status;
                break;
        }
        // Writes after every call, including for types without a case.
        SaveToFile();
    }
    //This is used to get if this tutorial was already seen
    public bool IsTutorialAlreadySeen(TutorialTypes tutorialType)
    {
        switch (tutorialType)
        {
            case TutorialTypes.FirstAuto:
                return saveState.alreadySawAutoTutorial;
            case TutorialTypes.SkillSwap:
                return saveState.alreadySawSkillSwapTutorial;
            case TutorialTypes.FirstFieldMaterial:
                return saveState.alreadySawFieldMaterialTutorial;
            case TutorialTypes.SecretExits:
                return saveState.alreadySawSecretExitTutorial;
            case TutorialTypes.FoodSystem:
                return saveState.alreadySawFoodSytemTutorial;
            case TutorialTypes.BlessingSystem:
                return saveState.alreadySawBlessingSystemTutorial;
            case TutorialTypes.Woodgathering:
                return saveState.alreadySawWoodgatheringTutorial;
            case TutorialTypes.Financing:
                return saveState.alreadySawFinancingTutorial;
            case TutorialTypes.ForestSwamp:
                return saveState.alreadySawForestSwampTutorial;
            case TutorialTypes.HotSand:
                return saveState.alreadySawHotSandTutorial;
            case TutorialTypes.RodrigoFishing:
                // The Rodrigo fishing tutorial counts as seen once the Fisherman is unlocked. This
                // query then sets the flag and writes the file as a side effect.
                if(saveState.alreadySawRodrigoFishingTutorial == false && IsCharacterUnlocked(CharacterClass.Fisherman))
                {
                    SetTutorialStatus(TutorialTypes.RodrigoFishing, true);
                    return true;
                }
                return saveState.alreadySawRodrigoFishingTutorial;
            case TutorialTypes.FishingSystem:
                // Likewise, the fishing tutorial counts as seen once the fishing system is
                // unlocked, and the flag is saved.
                if (saveState.alreadySawFishingTutorial == false && IsFishingSystemUnlocked())
                {
                    SetTutorialStatus(TutorialTypes.FishingSystem, true);
                    return true;
                }
                return saveState.alreadySawFishingTutorial;
            case TutorialTypes.VillageUpgrade:
                return saveState.alreadySawVillageUpgradeTutorial;
            case TutorialTypes.Adventurers:
                return saveState.alreadySawAdventurersTutorial;
            case TutorialTypes.WeavingSystem:
                return saveState.alreadySawWeavingTutorial;
            case TutorialTypes.SmithingSystem:
                return saveState.alreadySawSmithingTutorial;
            case TutorialTypes.ElixirSystem:
                return saveState.alreadySawElixirSystemTutorial;
            case TutorialTypes.UnavoidableAttack:
                return saveState.alreadySawUnavoidableAttackTutorial;
            default:
                // Types without a case read as not seen.
                return false;
        }
    }
    public void SetSecretExitTutorialStatus(bool status)
    {
        // Sets the same flag as SetTutorialStatus with SecretExits.
        saveState.alreadySawSecretExitTutorial = status;
        SaveToFile();
    }
    //This is used to get if this tutorial was already seen
    public bool IsSecretExitTutorialAlreadySeen()
    {
        return saveState.alreadySawSecretExitTutorial;
    }

    public void SaveBeforeExit()
    {
        // A full SaveToFile. The per-class smithing and weaving setters rely on a write like this
        // to reach disk.
        SaveToFile();
    }
    public bool IsRerollSkillsUnlocked()
    {
        return saveState.isRerollUnlocked;
    }
    public void UnlockRerollSystem()
    {
        // Written only on the first unlock; later calls skip the write.
        if(saveState.isRerollUnlocked == false)
        {
            saveState.isRerollUnlocked = true;
            SaveToFile();
        }
    }
    public bool IsRemoveSkillsUnlocked()
    {
        return saveState.isRemoveUnlocked;
    }
    public void UnlockRemoveSystem()
    {
        // Same one-time unlock as the reroll system.
        if (saveState.isRemoveUnlocked == false)
        {
            saveState.isRemoveUnlocked = true;
            SaveToFile();
        }
    }
    public void IncreaseAmountOfSecretExitsRevealed()
    {
        // Each call adds one and saves. Nothing here guards against counting the same exit twice.
        saveState.amountOfSecretExitsRevealed++;
        SaveToFile();
    }
    public int GetAmountOfSecretExitsRevealed()
    {
        return saveState.amountOfSecretExitsRevealed;
    }
    public void IncreaseAmountOfHiddenChestsOpened()
    {
        // Adds one and saves. CheckHiddenChests can later overwrite the total with a recount.
        saveState.amountOfHiddenChestsOpened++;
        SaveToFile();
    }
    public void SetAmountOfHiddenChestsOpened(int amount)
    {
        // Overwrites the counter. CheckHiddenChests uses this to set it from stage state.
        saveState.amountOfHiddenChestsOpened = amount;
        SaveToFile();
    }
    public int GetAmountOfHiddenChestsOpened()
    {
        return saveState.amountOfHiddenChestsOpened;
    }
    public float GetCurrentSaveStateVersion()
    {
        // The stored number that CheckCurrentSaveStateVersion compares against its argument.
        return saveState.currentSaveStateVersion;
    }
    public void SetCurrentSaveVersion(int version)
    {
        // Written at once, so the version checks run only once for each new version number.
        saveState.currentSaveStateVersion = version;
        SaveToFile();
    }
    #endregion
    #endregion
    #region Save Check
    private void CheckHiddenChests()
    {
        //Grassland Hidden Chest
        int grasslandChestState = LoadStageState(1, 6);
        // Recounts the hidden chests from stage 6 of area 1 alone: Completed gives 1, and any
        // other state gives 0.
        int hiddenChestCount = 0;
        // -1 means the stage was never saved, so the count stays 0.
        if (grasslandChestState != -1)
        {
            if (grasslandChestState == (int)StageState.Completed)
            {
                Debug.Log("Had opened the grasslands chest already");
                hiddenChestCount++;
            }
        }
        // Overwrites the stored count with the recount, then reports the same total to
        // achievements when SteamStatsManager exists.
        SetAmountOfHiddenChestsOpened(hiddenChestCount);
        if (SteamStatsManager.instance != null)
        {
            SteamStatsManager.instance.EarnHiddenChestOpenedAchievement(GetAmountOfHiddenChestsOpened());
        }
    }
    private void CheckDefeatedBosses()
    {
        // Stage 7 of area 1 being Completed counts as a GreatMaligtopus defeat.
        int grasslandSideBossState = LoadStageState(1, 7);
        if (grasslandSideBossState != -1)
        {
            if (grasslandSideBossState == (int)StageState.Completed)
            {
                // The stage state holds no class, so the defeat is recorded under Chef.
                // SaveBossDefeatedState also writes the file.
                SaveBossDefeatedState(BossNames.GreatMaligtopus, CharacterClass.Chef);
                if (SteamStatsManager.instance != null)
                {
                    SteamStatsManager.instance.EarnBossStageWinAchievement(BossNames.GreatMaligtopus);
                }
            }
        }
    }
    public bool CheckIfBossIsDefeated(BossNames bossName)
    {
        // Any class record counts. Unlike IsBossDefeated, there is no fallback to the stage state.
        if (saveState.savedBossDefeatedData.ContainsKey((int)bossName))
        {
            return true;
        }
        return false;
    }
    public void CheckIfShouldReceiveRubyLeaf()
    {
        // All three conditions must hold: the Trader merchant is still locked, material 14 has no
        // stock, and GreatMaligmic is recorded as defeated. Then exactly one of material 14 is
        // stored and saved.
        if(!IsMerchantUnlocked(MerchantType.Trader) && LoadMaterialAmount(14) == 0 && CheckIfBossIsDefeated(BossNames.GreatMaligmic))
        {
            SaveMaterialInfo(14, 1);
        }
    }
    public void CheckIfShouldReceiveAnchorOfHungerDesign()
    {
        // Once stage 19 of area 3 is Completed, statue 8 is discovered but left locked. An already
        // discovered statue is left as it is.
        if (LoadStageState(3, 19) == (int)StageState.Completed && !IsStatueDiscovered(8))
        {
            DiscoverStatue(8);
        }
    }

    public void LoadBuildingUnlocks()
    {
        // Runs once after each load or erase; later calls return at once.
        if (buildingLogicCollected)
        {
            return;
        }
        // Instantiate clones the asset loaded from Resources, so the loop works on the copy.
        BuildingLevelLogicDatabase levelLogicDatabase = Instantiate(Resources.Load<BuildingLevelLogicDatabase>("BuildingLevelLogic/BuildingsLevelLogicDatabase"));
        for (int i = 0; i < levelLogicDatabase.buildingsLevelLogic.Count; i++)
        {
            levelLogicDatabase.buildingsLevelLogic[i].LoadBuildingUnlocks();
        }
        // A single write after the loop persists whatever the building entries changed in memory.
        SaveToFile();
        buildingLogicCollected = true;
    }
    #endregion
    #region Localization Save
    void LoadLatestUnlocks()
    {
        // Called from LoadFromFile in localization mode. Every call below goes through instance,
        // which Awake set to this before loading, and most of them write the file on their own.
        instance.SaveUnlockedCharacter(CharacterClass.Sculptor);
        instance.SaveUnlockedCharacter(CharacterClass.Seamstress);
        instance.SaveUnlockedCharacter(CharacterClass.Lumberjack);
        instance.SaveUnlockedCharacter(CharacterClass.Farmer);
        instance.SaveUnlockedCharacter(CharacterClass.Fisherman);
        instance.SaveUnlockedCharacter(CharacterClass.Blacksmith);
        instance.SaveUnlockedCharacter(CharacterClass.Alchemist);
        //Save Stages
        for (int i = 0; i < 10; i++)
        {
            // Stages 0 to 9 of area 1 are marked Completed.
            instance.SaveStageState(1, i, StageState.Completed);
        }
        instance.SaveAreaState(1, StageState.Completed);
        instance.SaveAreaState(3, StageState.Revealed);
        //Save Stages
        for (int i = 0; i < 15; i++)
        {
            // Area 2 stages 0 to 14 and 17 to 21 are Completed. Stages 15 and 16 are skipped and
            // keep whatever state was loaded.
            instance.SaveStageState(2, i, StageState.Completed);
        }
        for (int i = 17; i < 22; i++)
        {
            instance.SaveStageState(2, i, StageState.Completed);
        }
        instance.SaveAreaState(2, StageState.Completed);
        instance.SaveAreaState(4, StageState.Revealed);
        //Save Stages
        for (int i = 0; i < 22; i++)
        {
            // Area 3 stages 0 to 21 and 23 to 26 are Completed, while 22 and 27 to 29 are
            // Revealed.
            instance.SaveStageState(3, i, StageState.Completed);
        }
        instance.SaveStageState(3, 22, StageState.Revealed);
        for (int i = 23; i < 27; i++)
        {
            instance.SaveStageState(3, i, StageState.Completed);
        }
        instance.SaveStageState(3, 27, StageState.Revealed);
        instance.SaveStageState(3, 28, StageState.Revealed);
        instance.SaveStageState(3, 29, StageState.Revealed);

        //Save Stages
        for (int i = 0; i < 16; i++)
        {
            // Area 4 stages 0 to 15, 17 and 19 are Completed; 16, 18 and 21 are Revealed; 20 and
            // 22 are Hinted. The order of these calls does not matter, because each stage key is
            // written on its own.
            instance.SaveStageState(4, i, StageState.Completed);
        }
        instance.SaveStageState(4, 17, StageState.Completed);
        instance.SaveStageState(4, 19, StageState.Completed);
        instance.SaveStageState(4, 16, StageState.Revealed);
        instance.SaveStageState(4, 18, StageState.Revealed);
        instance.SaveStageState(4, 21, StageState.Revealed);
        instance.SaveStageState(4, 20, StageState.Hinted);
        instance.SaveStageState(4, 22, StageState.Hinted);
        instance.SaveAreaState(5, StageState.Hinted);

        // Building levels are overwritten, not raised, so these replace any loaded level, higher
        // or lower.
        instance.SaveBuildingLevel(BuildingNames.Restaurant, 22);
        instance.SaveBuildingLevel(BuildingNames.SculptorsGallery, 21);
        instance.SaveBuildingLevel(BuildingNames.TailorShop, 12);
        instance.SaveBuildingLevel(BuildingNames.Forge, 24);
        instance.SaveBuildingLevel(BuildingNames.Bank, 25);
        instance.SaveBuildingLevel(BuildingNames.TownHall, 24);
        instance.SaveBuildingLevel(BuildingNames.TownSquare, 3);
        instance.SaveBuildingLevel(BuildingNames.LumberjackCabin, 20);
        instance.SaveBuildingLevel(BuildingNames.Farm, 17);
        instance.SaveBuildingLevel(BuildingNames.FishermansHut, 43);
        instance.SaveBuildingLevel(BuildingNames.Pier, 3);
        instance.SaveBuildingLevel(BuildingNames.Laboratory, 2);


        // Unlocked before the elixir loop. If the system was locked, its slot count becomes 1;
        // otherwise nothing changes.
        UnlockElixirSystem();
        for (int i = 0; i < 28; i++)
        {
            // Discover must come before Unlock, because UnlockRecipe acts only on discovered IDs.
            // Recipe IDs 0 to 27 are covered.
            instance.DiscoverRecipe(i);
            instance.UnlockRecipe(i);
        }
        for (int i = 0; i < 15; i++)
        {
            // Statue IDs 0 to 14 are discovered, then unlocked, in the same order for the same
            // reason.
            instance.DiscoverStatue(i);
            instance.UnlockStatue(i);
        }
        for (int i = 0; i < 3; i++)
        {
            // Elixir IDs 0 to 2 are discovered, then unlocked.
            instance.DiscoverElixir(i);
            instance.UnlockElixir(i);
        }

        UnlockAllMail();
        // These per-class setters do not write the file. The SetTutorialStatus calls in
        // UnlockAllTutorials, which run right after, do write it and so persist these values.
        SetSmithingSystemWeaponLevels(5);
        SetWeavinggSystemWeaponLevels(5);
        UnlockAllTutorials();
    }

    private void SetSmithingSystemWeaponLevels(int level)
    {
        // Both weapon level and skill points are set to the same number for eight classes.
        instance.SetSmithingSystemWeaponLevel(CharacterClass.Chef, level);
        instance.SetSmithingSystemWeaponLevel(CharacterClass.Sculptor, level);
        instance.SetSmithingSystemWeaponLevel(CharacterClass.Seamstress, level);
        instance.SetSmithingSystemWeaponLevel(CharacterClass.Lumberjack, level);
        instance.SetSmithingSystemWeaponLevel(CharacterClass.Farmer, level);
        instance.SetSmithingSystemWeaponLevel(CharacterClass.Fisherman, level);
        instance.SetSmithingSystemWeaponLevel(CharacterClass.Blacksmith, level);
        instance.SetSmithingSystemWeaponLevel(CharacterClass.Alchemist, level);
        instance.SetSmithingSystemSkillPointAmount(CharacterClass.Chef, level);
        instance.SetSmithingSystemSkillPointAmount(CharacterClass.Sculptor, level);
        instance.SetSmithingSystemSkillPointAmount(CharacterClass.Seamstress, level);
        instance.SetSmithingSystemSkillPointAmount(CharacterClass.Lumberjack, level);
        instance.SetSmithingSystemSkillPointAmount(CharacterClass.Farmer, level);
        instance.SetSmithingSystemSkillPointAmount(CharacterClass.Fisherman, level);
        instance.SetSmithingSystemSkillPointAmount(CharacterClass.Blacksmith, level);
        instance.SetSmithingSystemSkillPointAmount(CharacterClass.Alchemist, level);
    }
    private void SetWeavinggSystemWeaponLevels(int level)
    {
        // Clothing level and skill points are set to the same number for the same eight classes.
        instance.SetWeavingSystemClothingLevel(CharacterClass.Chef, level);
        instance.SetWeavingSystemClothingLevel(CharacterClass.Sculptor, level);
        instance.SetWeavingSystemClothingLevel(CharacterClass.Seamstress, level);
        instance.SetWeavingSystemClothingLevel(CharacterClass.Lumberjack, level);
        instance.SetWeavingSystemClothingLevel(CharacterClass.Farmer, level);
        instance.SetWeavingSystemClothingLevel(CharacterClass.Fisherman, level);
        instance.SetWeavingSystemClothingLevel(CharacterClass.Blacksmith, level);
        instance.SetWeavingSystemClothingLevel(CharacterClass.Alchemist, level);
        instance.SetWeavingSystemSkillPointAmount(CharacterClass.Chef, level);
        instance.SetWeavingSystemSkillPointAmount(CharacterClass.Sculptor, level);
        instance.SetWeavingSystemSkillPointAmount(CharacterClass.Seamstress, level);
        instance.SetWeavingSystemSkillPointAmount(CharacterClass.Lumberjack, level);
        instance.SetWeavingSystemSkillPointAmount(CharacterClass.Farmer, level);
        instance.SetWeavingSystemSkillPointAmount(CharacterClass.Fisherman, level);
        instance.SetWeavingSystemSkillPointAmount(CharacterClass.Blacksmith, level);
        instance.SetWeavingSystemSkillPointAmount(CharacterClass.Alchemist, level);
    }
    private void UnlockAllTutorials()
    {
        // Covers every TutorialTypes value, each with its own file write. FirstAuto's case also
        // marks the skill swap tutorial.
        foreach(TutorialTypes tutorialType in System.Enum.GetValues(typeof(TutorialTypes)))
        {
            instance.SetTutorialStatus(tutorialType, true);
        }
    }
    private void UnlockAllMail()
    {
        // Letters 0 to 24, news 0 to 14 and secrets 0 to 8 are discovered and left unread. IDs
        // already discovered keep their read flags.
        for (int i = 0; i < 25; i++)
        {
            instance.DiscoverLetter(i);
        }

        for (int i = 0; i < 15; i++)
        {
            instance.DiscoverNews(i);
        }
        for (int i = 0; i < 9; i++)
        {
            instance.DiscoverSecret(i);
        }
    }
    #endregion
}
