/*
 * Keeps one persistent object that works with the Steam user stats API. At start it requests the
 * current user's stats, and no stat or achievement method writes anything until Steam reports that
 * request succeeded. Each Earn method reads an achievement's state, sets it if not yet earned and
 * calls StoreStats to upload; those with several thresholds collect their changes and upload once.
 * Keys are built by joining the passed names, enum member names or numbers with fixed prefixes and
 * suffixes, so callers must pass values that form keys defined for the game. Update also runs
 * Steam Input each frame.
 */
using System.IO;
using Steamworks;
using UnityEngine;

public class SteamStatsManager : MonoBehaviour
{
    /// <summary>
    /// Single shared instance, set by the first Awake.
    /// </summary>
    public static SteamStatsManager instance;

    /// <summary>
    /// Held in a field so the registered callback object stays referenced for as long as this
    /// component lives and can keep receiving the stats result.
    /// </summary>
    protected Callback<UserStatsReceived_t> currentStatsReceived;

    /// <summary>
    /// Set once the stats request returns OK; while false every stat and achievement method returns
    /// without effect, so calls made before then are dropped, not queued.
    /// </summary>
    private bool statsReceived;

    /// <summary>
    /// Any later copy, such as one in a scene loaded again, destroys itself so the first object
    /// stays the instance.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // If Steam did not initialize, nothing is requested and statsReceived stays false for the
        // rest of the session.
        if (SteamManager.Initialized)
        {
            currentStatsReceived = Callback<UserStatsReceived_t>.Create(OnCurrentStatsReceived);
            SteamUserStats.RequestCurrentStats();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SteamManager.Initialized)
        {
            // Steam Input needs this per-frame call to update controller state.
            SteamInput.RunFrame();
        }
    }

    public void CheckInitialAchievements() 
    {

    }

    /// <summary>
    /// A result other than OK leaves statsReceived false, and no retry is made here.
    /// </summary>
    private void OnCurrentStatsReceived(UserStatsReceived_t pCallback)
    {
        if (pCallback.m_eResult == EResult.k_EResultOK)
        {
            statsReceived = true;
            Debug.Log("Stats Received");
            // The save-state check starts from here, so it runs only after Steam stats are
            // available.
            SaveStateManager.instance.CheckCurrentSaveStateVersion(1);
        }
    }

    /// <summary>
    /// Reads three stats, adds one to the stage and overall win totals, writes them back and
    /// uploads. For a stage named A with A_TotalWins at 2, the call leaves it at 3 and raises
    /// TotalWins by one.
    /// </summary>
    public void SetStageWinStat(string stageName)
    {
        if (statsReceived)
        {
            int stageWinValue = 0;
            int firstWinValue = 0;
            int totalWinValue = 0;
            
            // Stage Wins
            SteamUserStats.GetStat(stageName + "_TotalWins", out stageWinValue);
            // First Stage Win
            SteamUserStats.GetStat(stageName + "_FirstWin", out firstWinValue);
            // Total Wins
            SteamUserStats.GetStat("TotalWins", out totalWinValue);

            stageWinValue++;
            totalWinValue++;
            
            // The first-win stat is written only while it reads 0, so later wins leave it at 1.
            if (firstWinValue == 0) 
            {
                SteamUserStats.SetStat(stageName + "_FirstWin", 1);
            }

            SteamUserStats.SetStat(stageName + "_TotalWins", stageWinValue);
            SteamUserStats.SetStat("TotalWins", totalWinValue);
            // One upload covers all the stat changes made above.
            SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// The key uses the enum member name, so renaming a CharacterClass member changes which
    /// achievement is set. The character-count check runs whether or not this achievement was
    /// already earned.
    /// </summary>
    public void EarnUnlockedCharacterAchievement(CharacterClass classUnlocked)
    {
        if (statsReceived)
        {
            bool pbAchieved = false;
            SteamUserStats.GetAchievement("Unlock_" + classUnlocked.ToString(), out pbAchieved);

            if (!pbAchieved)
            {
                SteamUserStats.SetAchievement("Unlock_" + classUnlocked.ToString());
                SteamUserStats.StoreStats();
            }

            EarnUnlockedCharacterAmountAchievement();
        }
    }
    
    /// <summary>
    /// The key holds the exact count, so with 8 unlocked characters only Unlock_8_Characters is
    /// checked, and counts below 7 check nothing.
    /// </summary>
    public void EarnUnlockedCharacterAmountAchievement()
    {
        if (statsReceived)
        {
            int amountOfUnlockedCharacters = SaveStateManager.instance.CheckUnlockedCharactersAmount();
            bool triggerStoreAchievements = false;
            
            if (amountOfUnlockedCharacters >= 7)
            {
                bool pbAchieved = false;
                SteamUserStats.GetAchievement("Unlock_" + amountOfUnlockedCharacters.ToString() + "_Characters", out pbAchieved);

                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("Unlock_" + amountOfUnlockedCharacters.ToString() + "_Characters");
                    triggerStoreAchievements = true;
                }
            }
            
            if (triggerStoreAchievements)
            {
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Builds the key as Unlock_ plus the passed name; reading first avoids an upload when the
    /// achievement is already earned.
    /// </summary>
    public void EarnUnlockedSystemAchievement(string systemName)
    {
        if (statsReceived)
        {
            bool pbAchieved = false;
            SteamUserStats.GetAchievement("Unlock_" + systemName, out pbAchieved);

            if (!pbAchieved)
            {
                SteamUserStats.SetAchievement("Unlock_" + systemName);
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Each first-win is set only when GetAchievement returns true and reports it unearned, so a
    /// key whose read fails is skipped. Area and stage are handled together, with one upload if
    /// either changed.
    /// </summary>
    public void EarnStageCompleteAchievement(string areaName, string stageName)
    {
        if (statsReceived)
        {
            bool triggerStoreStats = false;

            bool firstBoolAchieved = false;
            if (SteamUserStats.GetAchievement(areaName + "_FirstWin", out firstBoolAchieved) && !firstBoolAchieved)
            {
                SteamUserStats.SetAchievement(areaName + "_FirstWin");
                triggerStoreStats = true;
            }

            firstBoolAchieved = false;
            if (SteamUserStats.GetAchievement(stageName + "_FirstWin", out firstBoolAchieved) && !firstBoolAchieved)
            {
                SteamUserStats.SetAchievement(stageName + "_FirstWin");
                triggerStoreStats = true;
            }

            if (triggerStoreStats)
            {
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Uses the same area first-win key as EarnStageCompleteAchievement but does not check whether
    /// the read succeeded.
    /// </summary>
    public void EarnFirstAreaWinAchievement(string areaName)
    {
        if (statsReceived)
        {
            bool pbAchieved = false;
            SteamUserStats.GetAchievement(areaName + "_FirstWin", out pbAchieved);

            if (!pbAchieved)
            {
                SteamUserStats.SetAchievement(areaName + "_FirstWin");
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Shares the Unlock_ prefix with the system and character methods, so equal names there build
    /// the same key.
    /// </summary>
    public void EarnSecretAreaUnlockAchievement(string areaName)
    {
        if (statsReceived)
        {
            bool pbAchieved = false;
            SteamUserStats.GetAchievement("Unlock_" + areaName, out pbAchieved);

            if (!pbAchieved)
            {
                SteamUserStats.SetAchievement("Unlock_" + areaName);
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Checks the read result like EarnStageCompleteAchievement but handles only the stage key.
    /// </summary>
    public void EarnSpecificStageWinAchievement(string stageName)
    {
        if (statsReceived)
        {
            bool pbAchieved = false;
            if (SteamUserStats.GetAchievement(stageName + "_FirstWin", out pbAchieved) && !pbAchieved)
            {
                SteamUserStats.SetAchievement(stageName + "_FirstWin");
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// The thresholds are tested one after another, so level 5 passes both: an unearned first-time
    /// achievement is set together with Level_5 and a single upload follows. pbAchieved is reused,
    /// and each read overwrites it before its test.
    /// </summary>
    public void EarnUpgradeBuildingAchievement(int buildingLevel)
    {
        if (statsReceived)
        {
            bool triggerStoreAchievements = false;
            bool pbAchieved = false;

            if (buildingLevel >= 1)
            {
                SteamUserStats.GetAchievement("Upgrade_Building_FirstTime", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("Upgrade_Building_FirstTime");
                    triggerStoreAchievements = true;
                }
            }

            if (buildingLevel >= 5)
            {
                SteamUserStats.GetAchievement("Upgrade_Building_Level_5", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("Upgrade_Building_Level_5");
                    triggerStoreAchievements = true;
                }
            }

            if (triggerStoreAchievements)
            {
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Same two thresholds as EarnUpgradeBuildingAchievement, with the building name placed inside
    /// each key.
    /// </summary>
    public void EarnSpecificUpgradeBuildingAchievement(string buildingName, int buildingLevel)
    {
        if (statsReceived)
        {
            bool triggerStoreAchievements = false;
            bool pbAchieved = false;

            if (buildingLevel >= 1)
            {
                SteamUserStats.GetAchievement("Upgrade_" + buildingName + "_FirstTime", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("Upgrade_" + buildingName + "_FirstTime");
                    triggerStoreAchievements = true;
                }
            }

            if (buildingLevel >= 5)
            {
                SteamUserStats.GetAchievement("Upgrade_" + buildingName + "_Level_5", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("Upgrade_" + buildingName + "_Level_5");
                    triggerStoreAchievements = true;
                }
            }

            if (triggerStoreAchievements)
            {
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// The key comes from the enum member name, so renaming a BossNames member changes the
    /// achievement it targets.
    /// </summary>
    public void EarnBossStageWinAchievement(BossNames bossName)
    {
        if (statsReceived)
        {
            bool pbAchieved = false;

            SteamUserStats.GetAchievement(bossName.ToString() + "_FirstWin", out pbAchieved);
            if (!pbAchieved)
            {
                SteamUserStats.SetAchievement(bossName.ToString() + "_FirstWin");
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Only the three-character threshold exists; fewer than 3 returns without any Steam call.
    /// </summary>
    public void EarnBossStageWinWithMoreCharactersAchievement(BossNames bossName, int amountOfDifferentCharacters)
    {
        if (statsReceived)
        {
            bool triggerStoreAchievements = false;
            bool pbAchieved = false;

            if (amountOfDifferentCharacters >= 3)
            {
                SteamUserStats.GetAchievement(bossName.ToString() + "_3_DiffWins", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement(bossName.ToString() + "_3_DiffWins");
                    triggerStoreAchievements = true;
                }
            }

            if (triggerStoreAchievements)
            {
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Appends _AllClear to the area name; nothing here counts stages, so the caller decides when
    /// all are won.
    /// </summary>
    public void EarnAllAreaStagesWinAchievement(string areaName)
    {
        if (statsReceived)
        {
            bool pbAchieved = false;

            SteamUserStats.GetAchievement(areaName + "_AllClear", out pbAchieved);
            if (!pbAchieved)
            {
                SteamUserStats.SetAchievement(areaName + "_AllClear");
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Each tier is tested on its own, so one call with 150000 sets the 20000 and 100000
    /// achievements if missing, leaves 1000000 untouched, and uploads once.
    /// </summary>
    public void EarnGoldAmountAchievement(int goldAmount)
    {
        if (statsReceived)
        {
            bool triggerStoreAchievements = false;
            bool pbAchieved = false;

            if (goldAmount >= 20000)
            {
                SteamUserStats.GetAchievement("Gold_Counting_20000", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("Gold_Counting_20000");
                    triggerStoreAchievements = true;
                }
            }

            if (goldAmount >= 100000)
            {
                SteamUserStats.GetAchievement("Gold_Counting_100000", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("Gold_Counting_100000");
                    triggerStoreAchievements = true;
                }
            }

            if (goldAmount >= 1000000)
            {
                SteamUserStats.GetAchievement("Gold_Counting_1000000", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("Gold_Counting_1000000");
                    triggerStoreAchievements = true;
                }
            }

            if (triggerStoreAchievements)
            {
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Two tiers, 1000 and 10000, checked the same way as the gold tiers.
    /// </summary>
    public void EarnMaterialAmountAchievement(int materialAmount)
    {
        if (statsReceived)
        {
            bool triggerStoreAchievements = false;
            bool pbAchieved = false;

            if (materialAmount >= 1000)
            {
                SteamUserStats.GetAchievement("Materials_Counting_1000", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("Materials_Counting_1000");
                    triggerStoreAchievements = true;
                }
            }

            if (materialAmount >= 10000)
            {
                SteamUserStats.GetAchievement("Materials_Counting_10000", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("Materials_Counting_10000");
                    triggerStoreAchievements = true;
                }
            }

            if (triggerStoreAchievements)
            {
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// The material ID number goes into the key, and only the 1000 tier is checked.
    /// </summary>
    public void EarnSpecificMaterialAmountAchievement(int materialID, int materialAmount)
    {
        if (statsReceived)
        {
            bool triggerStoreAchievements = false;
            bool pbAchieved = false;

            if (materialAmount >= 1000)
            {
                SteamUserStats.GetAchievement("Material_Counting_" + materialID.ToString() + "_1000", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("Material_Counting_" + materialID.ToString() + "_1000");
                    triggerStoreAchievements = true;
                }
            }

            if (triggerStoreAchievements)
            {
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Amount 1 reaches the first key and 10 the second; an amount of 5 sets only the first.
    /// </summary>
    public void EarnRevealSecretExitAchievement(int amount)
    {
        if (statsReceived)
        {
            bool triggerStoreAchievements = false;
            bool pbAchieved = false;

            if (amount >= 1)
            {
                SteamUserStats.GetAchievement("SecretExit_FirstWin", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("SecretExit_FirstWin");
                    triggerStoreAchievements = true;
                }
            }

            if (amount >= 10)
            {
                SteamUserStats.GetAchievement("SecretExit_10", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("SecretExit_10");
                    triggerStoreAchievements = true;
                }
            }

            if (triggerStoreAchievements)
            {
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Any amount of 1 or more maps only to the first-time key.
    /// </summary>
    public void EarnHiddenChestOpenedAchievement(int amount)
    {
        if (statsReceived)
        {
            bool triggerStoreAchievements = false;
            bool pbAchieved = false;

            if (amount >= 1)
            {
                SteamUserStats.GetAchievement("HiddenChest_FirstTime", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("HiddenChest_FirstTime");
                    triggerStoreAchievements = true;
                }
            }

            if (triggerStoreAchievements)
            {
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// As with the character count, the exact amount forms the key, so 6 checks
    /// FoodSystem_6_Recipes and amounts under 5 check nothing.
    /// </summary>
    public void EarnUnlockedRecipesAchievement(int amount)
    {
        if (statsReceived)
        {
            bool triggerStoreAchievements = false;
            bool pbAchieved = false;

            if (amount >= 5)
            {
                SteamUserStats.GetAchievement("FoodSystem_" + amount.ToString() + "_Recipes", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("FoodSystem_" + amount.ToString() + "_Recipes");
                    triggerStoreAchievements = true;
                }
            }

            if (triggerStoreAchievements)
            {
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Same exact-amount key pattern as the recipes method, with the BlessingSystem_ prefix and
    /// _Statues suffix.
    /// </summary>
    public void EarnUnlockedStatuesAchievement(int amount)
    {
        if (statsReceived)
        {
            bool triggerStoreAchievements = false;
            bool pbAchieved = false;

            if (amount >= 5)
            {
                SteamUserStats.GetAchievement("BlessingSystem_" + amount.ToString() + "_Statues", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("BlessingSystem_" + amount.ToString() + "_Statues");
                    triggerStoreAchievements = true;
                }
            }

            if (triggerStoreAchievements)
            {
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Same exact-amount key pattern as the recipes method, with the ElixirSystem_ prefix and
    /// _Elixirs suffix.
    /// </summary>
    public void EarnUnlockedElixirsAchievement(int amount)
    {
        if (statsReceived)
        {
            bool triggerStoreAchievements = false;
            bool pbAchieved = false;
            
            if (amount >= 5)
            {
                SteamUserStats.GetAchievement("ElixirSystem_" + amount.ToString() + "_Elixirs", out pbAchieved);
                if (!pbAchieved)
                {
                    SteamUserStats.SetAchievement("ElixirSystem_" + amount.ToString() + "_Elixirs");
                    triggerStoreAchievements = true;
                }
            }

            if (triggerStoreAchievements)
            {
                SteamUserStats.StoreStats();
            }
        }
    }
}
