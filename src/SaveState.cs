/*
 * Holds a player's persistent progress as one serializable object: per-system dictionaries plus
 * scalar gold, chance, level, tutorial and unlock fields. Field initializers supply the values of
 * a fresh instance. InitializeDictionaries repairs an instance after loading by replacing each
 * null dictionary with an empty one, resetting several chances that read exactly 0 to their
 * defaults, and raising one tutorial flag from another. Callers should run it before reading the
 * dictionaries, since none of the other members check for null.
 */
using System.Runtime.Serialization;
[System.Serializable]
public class SaveState
{
    /// <summary>
    /// String keys mapping to string-to-bool sub-dictionaries; every dictionary field below also
    /// gets an empty instance from its initializer.
    /// </summary>
    public PlayerStateDictionary savedPlayerData = new PlayerStateDictionary();
    public PlayerMaterialStateDictionary savedMaterialData = new PlayerMaterialStateDictionary();
    public MailSystemStateDictionary savedMailData = new MailSystemStateDictionary();
    public PlayerAreaStateDictionary savedAreaData = new PlayerAreaStateDictionary();
    public PlayerStageStateDictionary savedStageData = new PlayerStageStateDictionary();
    public PlayerStatBuffsStateDictionary savedStatBuffData = new PlayerStatBuffsStateDictionary();
    public PlayerBuildingsStateDictionary savedBuildingData = new PlayerBuildingsStateDictionary();
    public PlayerBossDefeatedStateDictionary savedBossDefeatedData = new PlayerBossDefeatedStateDictionary();
    /// <summary>
    /// Declared among the player dictionaries, but InitializeDictionaries checks it in its own
    /// order; the order of those null checks does not matter, since each is independent.
    /// </summary>
    public StageCompleteCharacterStateDictionary savedStageCompleteCharacterData = new StageCompleteCharacterStateDictionary();
    
    //food!
    public PlayerFoodRecipeStateDictionary savedFoodRecipeData = new PlayerFoodRecipeStateDictionary();
    
    /// <summary>
    /// Pairs with savedFoodRecipeData: the recipe map stores int-to-bool entries and this one
    /// stores int-to-int entries.
    /// </summary>
    public PlayerSelectedFoodStateDictionary savedSelectedFoodData = new PlayerSelectedFoodStateDictionary();
    //statues
    public PlayerFoodRecipeStateDictionary savedBlessingStatueData = new PlayerFoodRecipeStateDictionary();
    /// <summary>
    /// Also reuses the selected-food type, giving an int-to-int map like savedSelectedFoodData.
    /// </summary>
    public PlayerSelectedFoodStateDictionary savedSelectedStatueData = new PlayerSelectedFoodStateDictionary();
    //elixirs
    public PlayerFoodRecipeStateDictionary savedElixirData = new PlayerFoodRecipeStateDictionary();
    /// <summary>
    /// The elixir pair repeats the same two food types, so all three systems share identical key
    /// and value shapes.
    /// </summary>
    public PlayerSelectedFoodStateDictionary savedSelectedElixirData = new PlayerSelectedFoodStateDictionary();
    
    /// <summary>
    /// One dictionary type is shared by the three gathering systems, and each field is null-checked
    /// separately on load.
    /// </summary>
    public GatheringSystemStateDictionary savedWoodcuttingSystemData = new GatheringSystemStateDictionary();
    public GatheringSystemStateDictionary savedFishingSystemData = new GatheringSystemStateDictionary();
    public GatheringSystemStateDictionary savedFarmingSystemData = new GatheringSystemStateDictionary();
    
    
    //CRAFTING === DO NOT REARRANGE
    //smithing
    public SmithingSystemWeaponLevelStateDictionary savedSmithingSystemWeaponLevels = new SmithingSystemWeaponLevelStateDictionary();
    public SmithingSystemSkillPointStateDictionary savedSmithingSystemWeaponSkillPoints = new SmithingSystemSkillPointStateDictionary();
    public SmithingSystemSkillsStateDictionary savedSmithingSystemSkillsData = new SmithingSystemSkillsStateDictionary();
    
    //weaving
    public WeavingSystemClothingLevelStateDictionary savedWeavingSystemClothingLevels = new WeavingSystemClothingLevelStateDictionary();
    public WeavingSystemSkillPointStateDictionary savedWeavingSystemClothingSkillPoints = new WeavingSystemSkillPointStateDictionary();
    public WeavingSystemSkillsStateDictionary savedWeavingSystemSkillsData = new WeavingSystemSkillsStateDictionary();
    
    public int goldAmount;
    /// <summary>
    /// Initialized to 999999 but not enforced anywhere in this class; goldAmount is never clamped
    /// here.
    /// </summary>
    public int maxGold = 999999;
    public int difficultySetting;
    
    /// <summary>
    /// Has no initializer and no repair on load, so it stays 0 until other code sets it.
    /// </summary>
    public float merchantSaleChance;
    /// <summary>
    /// Defaults to .2f, and InitializeDictionaries restores .2f whenever the loaded value is
    /// exactly 0.
    /// </summary>
    public float merchantEncounterChance = .2f;
    public float sellerChance = 1;
    public float traderChance = 1;
    public float dealerChance = 1;
    /// <summary>
    /// Starts at 1, but unlike the chances it is not restored on load, so a loaded 0 stays 0;
    /// fishTraderLevel and maxGold behave the same way.
    /// </summary>
    public int traderLevel = 1;
    public float shipMerchantEncounterChance = .2f;
    public float floatingRestaurantChance = 1;
    public float fishTraderChance = 1;
    public int fishTraderLevel = 1;
    
    //tutorials
    public bool alreadySawVillageUpgradeTutorial;
    public bool alreadySawSkillSwapTutorial;
    
    public bool alreadySawAutoTutorial; //if this is true, set skillswap to true
    
    public bool alreadySawSecretExitTutorial;
    public bool alreadySawFieldMaterialTutorial;
    public bool alreadySawForestSwampTutorial;
    public bool alreadySawHotSandTutorial;
    public bool alreadySawAdventurersTutorial;
    public bool alreadySawWeavingTutorial;
    public bool alreadySawSmithingTutorial;
    public bool alreadySawElixirSystemTutorial;
    public bool alreadySawUnavoidableAttackTutorial;
    
    public bool alreadySawFoodSytemTutorial;
    public bool alreadySawBlessingSystemTutorial;
    public bool alreadySawWoodgatheringTutorial;
    public bool alreadySawFinancingTutorial;
    public bool alreadySawRodrigoFishingTutorial;
    public bool alreadySawFishingTutorial;
    
    
    //features
    public bool isRerollUnlocked;
    public bool isRemoveUnlocked;
    
    public bool isFoodSystemUnlocked;
    /// <summary>
    /// The slot and unlock counts below all start at 0, and nothing in this class raises them.
    /// </summary>
    public int amountOfFoodSlotsUnlocked;
    public int amountOfRecipesUnlocked;
    
    public bool isBlessingSystemUnlocked;
    public int amountOfStatueSlotsUnlocked;
    public int amountOfStatuesUnlocked;
    
    public bool isElixirSystemUnlocked;
    public int amountOfElixirSlotsUnlocked;
    public int amountOfElixirsUnlocked;

    public bool isWoodcuttingSystemUnlocked;
    public int amountOfWoodcuttingSlotsUnlocked;
    public int woodCuttingSystemAmountPerRun;
    public int woodCuttingSystemMaxAmount;
    public float woodCuttingSystemExtraMaterialChance;
    public int amountOfWoodcuttingAreasUnlocked;

    public bool isFishingSystemUnlocked;
    public int amountOfFishingSlotsUnlocked;
    public int fishingSystemAmountPerRun;
    public int fishingSystemMaxAmount;
    public float fishingSystemBigFishChance;
    public float fishingSystemGiantFishChance;
    public int amountOfFishingAreasUnlocked;

    public bool isFarmingSystemUnlocked;
    public int amountOfFarmingSlotsUnlocked;
    public int farmingSystemAmountPerRun;
    public int farmingSystemSpecialAmountPerRun;
    public int farmingSystemMaxAmount;
    public float farmingSystemDoubleChance;
    public int amountOfCropsUnlocked;

    /// <summary>
    /// Stored as a float, while the financing limits and gold amount that follow are ints.
    /// </summary>
    public float financingSystemAmountPerRun;
    public int financingSystemMaxAmount;
    public int financingSystemMaxInvestAmount;
    public int financingSystemCurrentGoldAmount;
    
    public bool isSmithingSystemUnlocked;
    public int smithingSystemLevel;
    
    public bool isWeavingSystemUnlocked;
    public int weavingSystemLevel;

    //stages
    public float stageBuffChance = .25f;
    public float goldStageBuffChance = 1;
    public float materialStageBuffChance = 1;
    public float fieldMaterialStageBuffChance = 1;
    public int amountOfSecretExitsRevealed;
    public int amountOfHiddenChestsOpened;
    
    //gambling system
    public float healingDropChance;
    
    /// <summary>
    /// Defaults to 0 and is not read or written by any method in this class.
    /// </summary>
    public int currentSaveStateVersion;
    public SaveState()
    {

    }
    /// <summary>
    /// Reads nothing from info, so an object built this way holds only the field-initializer values
    /// until other code fills it.
    /// </summary>
    public SaveState(SerializationInfo info, StreamingContext context)
    {

    }
    
    //makes sure that dictionaries are intialized when loaded into the scene
    //ensure safety from errors
    public void InitializeDictionaries()
    {
        if (savedPlayerData == null)
        {
            savedPlayerData = new PlayerStateDictionary();
        }
        
        if (savedMaterialData == null)
        {
            savedMaterialData = new PlayerMaterialStateDictionary();
        }
        
        if (savedMailData == null)
        {
            savedMailData = new MailSystemStateDictionary();
        }
        
        if (savedStageData == null)
        {
            savedStageData = new PlayerStageStateDictionary();
        }
        
        if (savedAreaData == null)
        {
            savedAreaData = new PlayerAreaStateDictionary();
        }
        
        if (savedStatBuffData == null)
        {
            savedStatBuffData = new PlayerStatBuffsStateDictionary();
        }

        if (savedBuildingData == null)
        {
            savedBuildingData = new PlayerBuildingsStateDictionary();
        }

        if (savedStageCompleteCharacterData == null)
        {
            savedStageCompleteCharacterData = new StageCompleteCharacterStateDictionary();
        }

        if (savedBossDefeatedData == null)
        {
            savedBossDefeatedData = new PlayerBossDefeatedStateDictionary();
        }

        if (savedFoodRecipeData == null)
        {
            savedFoodRecipeData = new PlayerFoodRecipeStateDictionary();
        } 
        
        if (savedSelectedFoodData == null)
        {
            savedSelectedFoodData = new PlayerSelectedFoodStateDictionary();
        }
        
        if (savedBlessingStatueData == null)
        {
            savedBlessingStatueData = new PlayerFoodRecipeStateDictionary();
        } 
        
        if (savedSelectedStatueData == null)
        {
            savedSelectedStatueData = new PlayerSelectedFoodStateDictionary();
        }
        
        if (savedElixirData == null)
        {
            savedElixirData = new PlayerFoodRecipeStateDictionary();
        } 
        
        if (savedSelectedElixirData == null)
        {
            savedSelectedElixirData = new PlayerSelectedFoodStateDictionary();
        }
        
        if (savedWoodcuttingSystemData == null)
        {
            savedWoodcuttingSystemData = new GatheringSystemStateDictionary();
        }
        
        if (savedFishingSystemData == null)
        {
            savedFishingSystemData = new GatheringSystemStateDictionary();
        }
        
        if (savedFarmingSystemData == null)
        {
            savedFarmingSystemData = new GatheringSystemStateDictionary();
        }

        // The comparison is exact float equality, so a small nonzero value such as 0.0001f is kept
        // unchanged.
        if (stageBuffChance == 0)
        {
            stageBuffChance = .25f;
        }
        
        if (goldStageBuffChance == 0)
        {
            goldStageBuffChance = 1;
        }

        if (materialStageBuffChance == 0)
        {
            materialStageBuffChance = 1;
        }

        if (fieldMaterialStageBuffChance == 0)
        {
            fieldMaterialStageBuffChance = 1;
        }
        if (sellerChance == 0)
        {
            sellerChance = 1;
        }

        if (traderChance == 0)
        {
            traderChance = 1;
        }

        if (dealerChance == 0)
        {
            dealerChance = 1;
        }
        if (floatingRestaurantChance == 0)
        {
            floatingRestaurantChance = 1;
        }
        if (fishTraderChance == 0)
        {
            fishTraderChance = 1;
        }
        if (shipMerchantEncounterChance == 0)
        {
            shipMerchantEncounterChance = .2f;
        }
        if (merchantEncounterChance == 0)
        {
            merchantEncounterChance = .2f;
        }
        // The flag is only ever raised here: when alreadySawAutoTutorial is false,
        // alreadySawSkillSwapTutorial keeps whatever value it loaded with.
        if (alreadySawAutoTutorial == true)
        {
            alreadySawSkillSwapTutorial = true;
        }
        // This reset is also how a fresh instance gets its starting value, because the field
        // itself starts at 0.
        if (healingDropChance == 0)
        {
            healingDropChance = .001f;
        }
        //weapon menu
        if (savedSmithingSystemSkillsData == null)
        {
            savedSmithingSystemSkillsData = new SmithingSystemSkillsStateDictionary();
        }
        
        if (savedSmithingSystemWeaponLevels == null)
        {
            savedSmithingSystemWeaponLevels = new SmithingSystemWeaponLevelStateDictionary();
        }
        
        if (savedSmithingSystemWeaponSkillPoints == null)
        {
            savedSmithingSystemWeaponSkillPoints = new SmithingSystemSkillPointStateDictionary();
        }
        
        //clothing menu
        
        if (savedWeavingSystemSkillsData == null)
        {
            savedWeavingSystemSkillsData = new WeavingSystemSkillsStateDictionary();
        }   
        
        if (savedWeavingSystemClothingLevels == null)
        {
            savedWeavingSystemClothingLevels = new WeavingSystemClothingLevelStateDictionary();
        }
        
        if (savedWeavingSystemClothingSkillPoints == null)
        {
            savedWeavingSystemClothingSkillPoints = new WeavingSystemSkillPointStateDictionary();
        }

    }
}
