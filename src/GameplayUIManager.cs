/*
 * Acts as the single hub between gameplay code and the in-game HUD and menus, reached through the
 * static instance. Stat, health, experience, gold and passive-skill calls are passed straight to
 * the matching sub-UI component, and indicator calls are routed by GameplayIndicatorType to the
 * dodge, basic, special or indexed skill indicator. Each modal screen (level up, chest, stage
 * clear, stage fail, pause, settings, tutorial menu, in-game tutorial) is tracked by its own bool
 * flag, and opening most of them starts an FMOD pause snapshot and pauses the SFX bus. Input
 * System callbacks read these flags in fixed priority chains so that each input reaches one
 * screen. Skill slots can also be reordered by a drag that starts, follows the cursor or selected
 * slot each frame, and ends with a swap.
 */
using System.Collections.Generic;
using TMPro;
using FMODUnity;
using FMOD.Studio;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.Localization;

public class GameplayUIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance to wake; a later instance leaves it unchanged.
    /// </summary>
    public static GameplayUIManager instance;

    /// <summary>
    /// Indexed by active skill slot, and every skillIndex parameter in this class is an index into
    /// it. GetSkillIndicators returns a copy with the special and basic attack indicators appended
    /// after these.
    /// </summary>
    public List<ActionIndicator> skillIndicators = new List<ActionIndicator>();

    public Image mainHolderImage;
    /// <summary>
    /// Enabled on every bar in Awake, so they show from the first frame whatever their state in the
    /// scene.
    /// </summary>
    public List<Image> blackBars = new List<Image>();
    public ActionIndicator dodgeIndicator;
    public ActionIndicator basicAttackIndicator;
    public ActionIndicator specialAttackIndicator;

    /// <summary>
    /// Swapped onto mainHolderImage by AdaptUIToNoSpecial.
    /// </summary>
    public Sprite noSpecialMainHolderSprite;

    public HealthUI healthUIManager;
    public ExperienceUI experienceUIManager;
    public GameplayGoldUI goldUIManager;
    public LevelUpUIManager levelUpUIManager;
    public ChestUIManager chestUIManager;
    public StageClearUIManager stageClearUIManager;
    /// <summary>
    /// Same component type as the stage clear screen; SpawnStageStatsUI picks between the two by
    /// the completed flag.
    /// </summary>
    public StageClearUIManager stageFailUIManager;

    public GameObject gotoTheExitUI;
    public GameObject pointerManager;

    public PauseMenuManager pauseMenuManager;
    public SettingsScreenManager settingsMenuManager;
    public TutorialMenuManager tutorialMenuManager;
    public StatsPanel statsPanel;

    public TextMeshProUGUI stageProgressText;
    public DirectionIndicatorPanel directionIndicatorPanel;
    public LocalizedString stageProgressSpawnedLocalizedString;
    public LocalizedString stageProgressDefeatedLocalizedString;
    public LocalizedString stageProgressExplorerLocalizedString;

    public StatusEffectUIManager statusEffectUIManager;
    public PassiveSkillsUIManager passiveSkillsUIManager;

    public ActiveSkillTooltip tooltip;
    public RectTransform tooltipTransform;
    public SwapSkillIndicator swapSkillIndicator;
    public UIButtonManager buttonManager;
    public DynamicInputManager dynamicInputManager;
    public CrosshairUI crosshairCursor;

    public GameObject stageObjectiveUI;

    public GameObject areaBossWarningUI;
    public GameObject areaBossNameUI;
    public GameObject areabossHealthBarHolder;

    public SoundEffectsManager soundEffectsManager;

    /// <summary>
    /// Created in Awake, started and stopped by StartPauseSnapshot and StopPauseSnapshot, and
    /// released in OnDisable.
    /// </summary>
    EventInstance pauseSnapshot;
    /// <summary>
    /// The flags below record which modal screen is open; the input callbacks and TogglePauseMenu
    /// test them in fixed orders, so two can be true at once and the first matching test wins.
    /// </summary>
    bool isLevelUIActive;
    bool isChestUIActive;
    bool isStageFinishUIActive;
    bool isStageFailedUIActive;
    bool isPauseMenuActive;
    bool isSettingsMenuActive;
    bool isTutorialMenuActive;

    /// <summary>
    /// Source slot of the current drag, set in StartSkillDrag and read by SwapSkills; StopSkillDrag
    /// does not clear it.
    /// </summary>
    int currentSwapingSlotIndex;
    bool isDragingSkill;
    /// <summary>
    /// Selects how HandleSkillDrag places the swap indicator: on the selected menu slot instead of
    /// the crosshair.
    /// </summary>
    bool isDragingSkillWithGamepad;
    /// <summary>
    /// Set while an in-game tutorial is shown, so Go Back and page input can reach it before any
    /// menu.
    /// </summary>
    TutorialInGameUIManager currentTutorial;
    bool isShowingInGameTutorial;
    /// <summary>
    /// Paused and resumed together with the pause snapshot so sound effects stop while a modal
    /// screen is up.
    /// </summary>
    FMOD.Studio.Bus sfxBus;

    private void OnDisable()
    {
        // Stops the snapshot before releasing the handle, so the mix does not stay in its paused
        // state after this object goes away.
        StopPauseSnapshot();
        pauseSnapshot.release();
    }

    void Awake()
    {
        // When instance is already set, none of the setup below runs: no snapshot, no bus handle
        // and no black bar change.
        if (instance == null)
        {
            instance = this;
            pauseSnapshot = RuntimeManager.CreateInstance("snapshot:/Pause");

            sfxBus = FMODUnity.RuntimeManager.GetBus("bus:/SFX");

            foreach (Image blackBar in blackBars)
            {
                blackBar.enabled = true;
            }
        }
    }

    void Start()
    {
        //this is here so it can always load its parts!
        stageObjectiveUI.SetActive(true);
    }

    void Update()
    {
        // The drag indicator is repositioned every frame only while a drag started by
        // StartSkillDrag is in progress.
        if (isDragingSkill)
        {
            HandleSkillDrag();
        }
    }

    public void InitializeHealthUI(int maxHealth)
    {
        healthUIManager.InitializeHealthUI(maxHealth);
    }

    public void UpdateHealth(int currentHealth, int currentMaxHealth, int maxHealth)
    {
        healthUIManager.UpdateHealth(currentHealth, currentMaxHealth, maxHealth);
    }

    public void UpdateExpBarFill(float fillAmount)
    {
        experienceUIManager.UpdateExpBarFill(fillAmount);
    }

    public void UpdateLevelText(int currentLevel)
    {
        experienceUIManager.UpdateLevelText(currentLevel);
    }

    public void UpdateStageProgressText(bool isBossStage, string amountText)
    {
        // Boss stages use the "defeated" prefix and other stages the "spawned" one; amountText is
        // appended with no separator added here, so any spacing must come from the strings
        // themselves.
        if (isBossStage)
            stageProgressText.text = stageProgressDefeatedLocalizedString.GetLocalizedString() + amountText;
        else
            stageProgressText.text = stageProgressSpawnedLocalizedString.GetLocalizedString() + amountText;
    }

    public void UpdateStageProgressTextToExplorer()
    {
        // Replaces the whole text with the explorer string; no amount is shown in this mode.
        stageProgressText.text = stageProgressExplorerLocalizedString.GetLocalizedString();
    }

    public void InitializeIndicator(GameplayIndicatorType indicatorType, Sprite disabledSprite, Sprite enabledSprite, bool hasNumberOfUses, int numberOfUses = 0, int skillIndex = 0)
    {
        // Same routing as the indicator methods below: skillIndex is read only for Skill, the
        // other types ignore it, an out-of-range index makes the List indexer throw
        // ArgumentOutOfRangeException, and an enum value with no case does nothing.
        switch (indicatorType)
        {
            case GameplayIndicatorType.Dodge:
                dodgeIndicator.SetIndicatorImages(disabledSprite, enabledSprite, hasNumberOfUses, numberOfUses);
                break;

            case GameplayIndicatorType.BasicAttack:
                basicAttackIndicator.SetIndicatorImages(disabledSprite, enabledSprite, hasNumberOfUses, numberOfUses);
                break;

            case GameplayIndicatorType.SpecialAttack:
                specialAttackIndicator.SetIndicatorImages(disabledSprite, enabledSprite, hasNumberOfUses, numberOfUses);
                break;

            case GameplayIndicatorType.Skill:
                skillIndicators[skillIndex].SetIndicatorImages(disabledSprite, enabledSprite, hasNumberOfUses, numberOfUses);
                break;
        }
    }

    public void UpdateIndicatorSkillInfo(GameplayIndicatorType indicatorType, LocalizedString skillName, int skillLevel, bool hasMoreThanOneLevel, LocalizedString skillDescription, int skillDamage, float skillCooldown, int skillID, int skillIndex = 0)
    {
        switch (indicatorType)
        {
            case GameplayIndicatorType.Dodge:
                // The indicator takes hasMoreThanOneLevel after the cooldown, not in the order
                // this method receives it.
                dodgeIndicator.UpdateSkillInfo(skillName, skillLevel, skillDescription, skillDamage, skillCooldown, hasMoreThanOneLevel, skillID);
                break;

            case GameplayIndicatorType.BasicAttack:
                basicAttackIndicator.UpdateSkillInfo(skillName, skillLevel, skillDescription, skillDamage, skillCooldown, hasMoreThanOneLevel, skillID);
                break;

            case GameplayIndicatorType.SpecialAttack:
                specialAttackIndicator.UpdateSkillInfo(skillName, skillLevel, skillDescription, skillDamage, skillCooldown, hasMoreThanOneLevel, skillID);
                break;

            case GameplayIndicatorType.Skill:
                skillIndicators[skillIndex].UpdateSkillInfo(skillName, skillLevel, skillDescription, skillDamage, skillCooldown, hasMoreThanOneLevel, skillID);
                break;
        }
    }

    public void UpdateIndicatorSkillDamage(GameplayIndicatorType indicatorType, int skillDamage, int skillIndex = 0)
    {
        switch (indicatorType)
        {
            case GameplayIndicatorType.Dodge:
                dodgeIndicator.UpdateSkillDamage(skillDamage);
                break;

            case GameplayIndicatorType.BasicAttack:
                basicAttackIndicator.UpdateSkillDamage(skillDamage);
                break;

            case GameplayIndicatorType.SpecialAttack:
                specialAttackIndicator.UpdateSkillDamage(skillDamage);
                break;

            case GameplayIndicatorType.Skill:
                skillIndicators[skillIndex].UpdateSkillDamage(skillDamage);
                break;
        }
    }

    public void UpdateIndicatorSkillCooldown(GameplayIndicatorType indicatorType, float skillCooldown, int skillIndex = 0)
    {
        switch (indicatorType)
        {
            case GameplayIndicatorType.Dodge:
                dodgeIndicator.UpdateSkillCooldown(skillCooldown);
                break;

            case GameplayIndicatorType.BasicAttack:
                basicAttackIndicator.UpdateSkillCooldown(skillCooldown);
                break;

            case GameplayIndicatorType.SpecialAttack:
                specialAttackIndicator.UpdateSkillCooldown(skillCooldown);
                break;

            case GameplayIndicatorType.Skill:
                skillIndicators[skillIndex].UpdateSkillCooldown(skillCooldown);
                break;
        }
    }

    public void EmptySkillIndicator(int skillIndex)
    {
        skillIndicators[skillIndex].EmptyIndicator();
    }

    public void EmptyBasicAttackIndicator()
    {
        basicAttackIndicator.EmptyIndicator();
    }

    public void UpdateIndicatorAmountOfUses(GameplayIndicatorType indicatorType, int numberOfUses, int skillIndex = 0, bool isResource = false)
    {
        switch (indicatorType)
        {
            case GameplayIndicatorType.Dodge:
                // isResource is passed through unchanged; how uses are shown for it is up to the
                // indicator.
                dodgeIndicator.UpdateNumberOfUses(numberOfUses, isResource);
                break;

            case GameplayIndicatorType.BasicAttack:
                basicAttackIndicator.UpdateNumberOfUses(numberOfUses, isResource);
                break;

            case GameplayIndicatorType.SpecialAttack:
                specialAttackIndicator.UpdateNumberOfUses(numberOfUses, isResource);
                break;

            case GameplayIndicatorType.Skill:
                skillIndicators[skillIndex].UpdateNumberOfUses(numberOfUses, isResource);
                break;
        }
    }

    public void UpdateIndicatorFillAmount(GameplayIndicatorType indicatorType, float fillAmount, int skillIndex = 0)
    {
        switch (indicatorType)
        {
            case GameplayIndicatorType.Dodge:
                dodgeIndicator.SetIndicatorFillAmount(fillAmount);
                break;

            case GameplayIndicatorType.BasicAttack:
                basicAttackIndicator.SetIndicatorFillAmount(fillAmount);
                break;

            case GameplayIndicatorType.SpecialAttack:
                specialAttackIndicator.SetIndicatorFillAmount(fillAmount);
                break;

            case GameplayIndicatorType.Skill:
                skillIndicators[skillIndex].SetIndicatorFillAmount(fillAmount);
                break;
        }
    }

    public void ToggleIndicator(GameplayIndicatorType indicatorType, bool isActive)
    {
        // There is no Skill case, so skill slot indicators cannot be toggled here; a Skill value
        // does nothing.
        switch (indicatorType)
        {
            case GameplayIndicatorType.Dodge:
                dodgeIndicator.ToggleIndicator(isActive);
                break;

            case GameplayIndicatorType.BasicAttack:
                basicAttackIndicator.ToggleIndicator(isActive);
                break;

            case GameplayIndicatorType.SpecialAttack:
                specialAttackIndicator.ToggleIndicator(isActive);
                break;
        }
    }

    public void UpdateGoldValue(int goldAmount)
    {
        goldUIManager.UpdateGoldAmount(goldAmount);
    }

    public void UpdateStatPanel(StatName stat, float value)
    {
        statsPanel.UpdateStatValue(stat, value);
    }

    public void ShowLevelUpUI(List<CharacterSkill> skills, Character character)
    {
        // The snapshot starts before the screen appears so audio is already ducked while it opens.
        StartPauseSnapshot();

        // The object is activated before ShowLevelUpUI fills it and before button prompts are
        // adapted to the control scheme.
        levelUpUIManager.gameObject.SetActive(true);
        buttonManager.AdaptUIForControlScheme();
        levelUpUIManager.ShowLevelUpUI(skills, character);
        TogglePassiveSkillsUI(true);
        // Set last; from here OnNavigate, OnSelect and the other callbacks send input to the
        // level-up screen, and TogglePauseMenu refuses to open.
        isLevelUIActive = true;
    }

    public void RerollLevelUpSkills(List<CharacterSkill> skills, Character _character)
	{
        // Only refills the choices; the snapshot and isLevelUIActive stay as ShowLevelUpUI left
        // them.
        levelUpUIManager.ShowLevelUpUI(skills, _character);
    }

    public void LevelUpUIClosed()
    {
        // Ends the pause audio unconditionally; unlike ChestUIFinishedHiding, no other screen flag
        // is checked.
        StopPauseSnapshot();
        isLevelUIActive = false;
    }

    public void ShowSkillChestUI(CharacterSkill skill, int goldAmount, Character character)
    {
        StartPauseSnapshot();

        // Every chest variant sets this flag, which blocks TogglePauseMenu and makes OnSelect hide
        // the chest.
        isChestUIActive = true;
        chestUIManager.ShowSkillChestUI(skill, goldAmount, character);
    }

    public void ShowMaterialChestUI(List<CollectedMaterialInfo> materials, int goldAmount, Character character)
    {
        StartPauseSnapshot();
        isChestUIActive = true;
        chestUIManager.ShowMaterialChest(character, goldAmount, materials);
    }

    public void ShowEndOfStageChestUI(Character character, bool isAreaBossStage)
    {
        StartPauseSnapshot();

        isChestUIActive = true;
        chestUIManager.ShowEndOfStageChest(character, isAreaBossStage);
    }

    public void ChestUIFinishedHiding()
    {
        // The snapshot is a single start/stop pair with no count, so stopping here while the
        // level-up screen is still open would unpause SFX under it. For example, a chest shown
        // over level up leaves the audio paused until LevelUpUIClosed.
        if (!isLevelUIActive)
        {
            StopPauseSnapshot();
        }

        isChestUIActive = false;
    }

    public void StartStageEnd()
	{
        // The exit prompt and pointer stay up until ShowEndOfStageUI turns them off.
        gotoTheExitUI.SetActive(true);
        pointerManager.SetActive(true);
    }

    public void ShowEndOfStageUI(List<CollectedMaterialInfo> collectedMaterials, int collectedGold)
	{
        StartPauseSnapshot();

        gotoTheExitUI.SetActive(false);
        pointerManager.SetActive(false);

        stageClearUIManager.gameObject.SetActive(true);
        stageClearUIManager.UpdateUI(collectedMaterials, collectedGold);
        // Passing true puts the stage stats panel into the clear screen rather than the fail
        // screen.
        SpawnStageStatsUI(true);
        // Once set, OnSelect calls EndStage and page input turns the clear screen's pages.
        isStageFinishUIActive = true;
    }

    public void ShowStageFailUI(List<CollectedMaterialInfo> collectedMaterials, int collectedGold)
    {
        StartPauseSnapshot();

        stageFailUIManager.gameObject.SetActive(true);
        stageFailUIManager.UpdateUI(collectedMaterials, collectedGold);
        SpawnStageStatsUI(false);
        // Once set, OnSelect retries the stage, OnGoBack exits it and page input turns the fail
        // screen's pages.
        isStageFailedUIActive = true;
    }

    public void ShowAreaBossWarningUI()
    {
        areaBossWarningUI.SetActive(true);
    }

    public void HideAreaBossWarningUI()
    {
        // Hiding plays the Animator's "Hide" state instead of deactivating the object, so the
        // warning stays active as far as this code goes.
        areaBossWarningUI.GetComponent<Animator>().Play("Hide");
    }

    public void ShowAreaBossNameUI(string bossName)
    {
        areaBossNameUI.SetActive(true);
        // Requires a BossNameUI component on the object; GetComponent returns null without one and
        // the text access then throws.
        areaBossNameUI.GetComponent<BossNameUI>().bossNameText.text = bossName;
    }

    public GameObject SpawnBossHealthBarUI(GameObject healthBarPrefab)
    {
        // The bar is parented under the holder, and the caller gets the instance to drive and
        // destroy.
        return Instantiate(healthBarPrefab, areabossHealthBarHolder.transform);
    }

    public void UpdateControlScheme()
    {
        // Called when the control scheme changes, so every prompt and the crosshair switch between
        // gamepad and mouse forms together.
        dynamicInputManager.AdaptUIForControlScheme();
        buttonManager.AdaptUIForControlScheme();
        crosshairCursor.AdaptForControlScheme();
        pauseMenuManager.AdaptControls();
        levelUpUIManager.AdaptControls();
    }

    public GameObject SpawnSpecialUI(string prefabPath)
    {
        // Resources.Load returns null for a path it cannot find, and Instantiate then throws; the
        // result is parented under the special attack indicator.
        GameObject prefab = Resources.Load<GameObject>(prefabPath);
        return Instantiate(prefab, specialAttackIndicator.transform);
    }
    public GameObject SpawnSpecialUI(GameObject prefab)
    {
        // Unlike the path overload, this one parents to the manager's own transform.
        return Instantiate(prefab, this.transform);
    }

    public GameObject SpawnSpecialUIOnSpecialCommand(GameObject prefab)
    {
        return Instantiate(prefab, specialAttackIndicator.transform);
    }

    public GameObject SpawnStageStatsUI(bool hasCompletedStage)
    {
        // The stats object comes from StageStatsManager and is handed to whichever end screen
        // matches the result.
        GameObject stageStatsUI = StageStatsManager.instance.GetStageStatsUI();

        if (hasCompletedStage)
        {
            stageClearUIManager.AddStageStats(stageStatsUI);
        }
        else
        {
            stageFailUIManager.AddStageStats(stageStatsUI);
        }

        return stageStatsUI;
    }

    public void AdaptUIToNoSpecial()
    {
        // Used when the character has no special: the holder art changes and the special slot
        // loses its input prompt and its auto option.
        mainHolderImage.sprite = noSpecialMainHolderSprite;
        specialAttackIndicator.HideInputIndicator();
        specialAttackIndicator.MakeItNotAutoPossible();
    }

    //AUDIO

    public void StartPauseSnapshot()
    {
        // Start and stop are not counted: one StopPauseSnapshot undoes any number of starts, which
        // is why the close paths check other screen flags.
        pauseSnapshot.start();

        sfxBus.setPaused(true);
    }

    public bool IsGamePaused()
    {
        // Reports only the pause menu; level-up, chest and end screens also run the pause snapshot
        // but do not count here.
        return isPauseMenuActive;
    }

    public void StopPauseSnapshot()
    {
        // ALLOWFADEOUT lets the snapshot fade out by its own settings instead of cutting off.
        pauseSnapshot.stop(STOP_MODE.ALLOWFADEOUT);

        sfxBus.setPaused(false);
    }

    public void TogglePauseMenu()
    {
        // Chest and level-up screens own the screen while open, and a transition in progress also
        // blocks the toggle so it cannot be reversed halfway.
        if (isChestUIActive)
            return;
        if (isLevelUIActive)
            return;
        if (pauseMenuManager.IsTransitioning())
            return;

        // An open submenu is closed instead of the pause menu, so pressing pause backs out one
        // layer: with settings open, the first press closes settings and the second closes the
        // pause menu.
        if (isSettingsMenuActive)
        {
            ToggleSettingsMenu();
            return;
        }
        if (isTutorialMenuActive)
        {
            ToggleTutorialMenu();
            return;
        }

        if (isPauseMenuActive)
        {
            StopPauseSnapshot();
            isPauseMenuActive = false;
            pauseMenuManager.HideMenu();
            // Passive skills are shown with the pause menu and hidden again when it closes.
            TogglePassiveSkillsUI(false);
        }
        else
        {
            StartPauseSnapshot();
            isPauseMenuActive = true;
            pauseMenuManager.ShowMenu();
            buttonManager.AdaptUIForControlScheme();
            TogglePassiveSkillsUI(true);
        }
    }

    public void ToggleSettingsMenu()
    {
        // No toggle while the settings screen is changing scene.
        if (settingsMenuManager.IsChangingScene())
        {
            return;
        }

        if (isSettingsMenuActive)
        {
            isSettingsMenuActive = false;
            // The pause menu options are disabled while a submenu is open and enabled again when
            // it closes.
            pauseMenuManager.ToggleOptionsActivation(true);
            settingsMenuManager.HideMenu();
        }
        else
        {
            isSettingsMenuActive = true;
            pauseMenuManager.ToggleOptionsActivation(false);
            settingsMenuManager.ShowMenu();
        }
    }

    public void ToggleTutorialMenu()
    {
        // Same rules as ToggleSettingsMenu, for the tutorial menu.
        if (tutorialMenuManager.IsChangingScene())
        {
            return;
        }

        if (isTutorialMenuActive)
        {
            isTutorialMenuActive = false;
            pauseMenuManager.ToggleOptionsActivation(true);
            tutorialMenuManager.HideMenu();
        }
        else
        {
            isTutorialMenuActive = true;
            pauseMenuManager.ToggleOptionsActivation(false);
            tutorialMenuManager.ShowMenu();
        }
    }

    public void ShowTooltipForSkill(int skillIndex)
    {
        // Tooltips for active skill slots appear only while the pause menu or level-up screen is
        // open; otherwise the call does nothing.
        if (isPauseMenuActive || isLevelUIActive)
        {
            // A null skillName marks an empty slot, which hides any shown tooltip instead of
            // showing stale data.
            if (skillIndicators[skillIndex].skillName == null)
            {
                HideActiveTooltip();
                return;
            }

            tooltip.UpdateTooltip(skillIndicators[skillIndex].skillName.GetLocalizedString(),
                skillIndicators[skillIndex].skillLevel,
                skillIndicators[skillIndex].skillDescription.GetLocalizedString(),
                skillIndicators[skillIndex].skillDamage,
                skillIndicators[skillIndex].skillCooldown,
                skillIndicators[skillIndex].HasMoreThanOneLevel());

            tooltip.ShowTooltip();
            // The tooltip moves onto the slot, then its layout is rebuilt at once so its size fits
            // the new text in this same frame.
            tooltip.transform.position = skillIndicators[skillIndex].transform.position;
            LayoutRebuilder.ForceRebuildLayoutImmediate(tooltipTransform);
        }
    }

    public void ShowTooltipForSkillTreeSkill(SkillTreeSkillIndicator skillTreeIndicator)
    {
        if (isLevelUIActive)
        {
            // Skill tree entries always show level 1 and no further levels, and only on the
            // level-up screen.
            tooltip.UpdateTooltip(skillTreeIndicator.skill.skillNameLocalizedString.GetLocalizedString(),
                1,
                skillTreeIndicator.skill.GetSkillDescription(),
                skillTreeIndicator.skill.skillDamage,
                skillTreeIndicator.skill.skillCooldown,
                false);

            tooltip.ShowTooltip();
            tooltip.transform.position = skillTreeIndicator.transform.position;
            LayoutRebuilder.ForceRebuildLayoutImmediate(tooltipTransform);
        }
    }

    public void HideActiveTooltip()
    {
        tooltip.HideTooltip();
    }

    public void AddStatusEffectUI(GameObject statusEffectUIPrefab)
    {
        statusEffectUIManager.AddStatusEffectUI(statusEffectUIPrefab); 
    }
    public void RemoveStatusEffectUI(string statusEffectName)
    {
        statusEffectUIManager.RemoveStatusEffectUI(statusEffectName);
    }

    public void TogglePassiveSkillsUI(bool isActive)
    {
        passiveSkillsUIManager.ToggleUI(isActive);
    }

    public void AddPassiveSkillUI(Sprite passiveSkillSprite, LocalizedString skillName, LocalizedString skillDescription, int skillID)
    {
        passiveSkillsUIManager.AddPassiveSkillUI(passiveSkillSprite, skillName, skillDescription, skillID);
    }

    public void UpdatePassiveSkillUILevel(int index, int level)
    {
        passiveSkillsUIManager.UpdatePassiveSkillUILevel(index, level);
    }

    public void UpdatePassiveSkillDescription(int index, LocalizedString skillDescription)
    {
        passiveSkillsUIManager.UpdatePassiveSkillDescription(index, skillDescription);
    }

    public void ShowPassiveSkillTooltip(int index)
    {
        passiveSkillsUIManager.ShowTooltipForSkill(index);
    }

    public void HidePassiveSkillTooltip()
    {
        passiveSkillsUIManager.DeactivatePassivesMenu();
    }

    public void ShowTutorial(GameObject tutorialPrefab)
    {
        // The player is prepared before audio pauses and the tutorial is spawned.
        StageManager.instance.player.PrepareForTutorial();
        StartPauseSnapshot();

        // Spawned under this manager's parent rather than under the manager itself.
        currentTutorial = Instantiate(tutorialPrefab, transform.parent).GetComponent<TutorialInGameUIManager>();
        isShowingInGameTutorial = true;
    }

    public void TutorialClosed()
    {
        // Same level-up check as ChestUIFinishedHiding, so a tutorial closed over level up leaves
        // the audio paused.
        if (!isLevelUIActive)
        {
            StopPauseSnapshot();
        }

        isShowingInGameTutorial = false;
        currentTutorial = null;
        StageManager.instance.player.FinishedTutorial();
    }

    public void ToggleAutoSkill(int slotIndex, bool isInitialSetup = false)
    {
        // Slot 6 stands for the basic attack, the same key InitializeSkillAutoSettings uses for
        // it; every other slot, 5 included, goes to the player's ToggleAutoSkill.
        if (slotIndex == 6)
        {
            StageManager.instance.player.ToggleBasicAttackAuto();
        }
        else
        {
            StageManager.instance.player.ToggleAutoSkill(slotIndex);
        }

        // During initial setup the confirm sound is skipped so loading saved settings makes no
        // noise.
        if (!isInitialSetup)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
        }
    }

    public void StartSkillDrag(int dragSlotIndex, Sprite skillImage)
    {
        //starting drag of a skill
        if (StageManager.instance.player.IsActiveSkillSlotEmpty(dragSlotIndex))
        {
            // An empty slot cannot be dragged, and nothing changes.
            return;
        }

        // Compared by name; only the "Gamepad" scheme switches the drag to follow the selected
        // menu slot.
        if (StageManager.instance.currentControlScheme == "Gamepad")
        {
            isDragingSkillWithGamepad = true;
        }

        currentSwapingSlotIndex = dragSlotIndex;
        swapSkillIndicator.ActivateSwapIndicator(skillImage);
        isDragingSkill = true;

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
    }

    public void HandleSkillDrag()
    {
        //stuck with skill
        if (!isDragingSkillWithGamepad)
        {
            // With mouse or keyboard the swap indicator follows the crosshair cursor each frame.
            swapSkillIndicator.transform.position = crosshairCursor.transform.position;
        }
        else
        {
            if (isLevelUIActive)
            {
                // With a gamepad the indicator snaps to the swap anchor of the slot selected in
                // the open menu; if neither level up nor pause is open, it stays where it is.
                swapSkillIndicator.transform.position = skillIndicators[levelUpUIManager.GetCurrentSkillSelected()].swapIndicatorPosition.position;
            }
            else if (isPauseMenuActive)
            {
                swapSkillIndicator.transform.position = skillIndicators[pauseMenuManager.GetCurrentSkillSelected()].swapIndicatorPosition.position;
            }
        }
    }

    public void StopSkillDrag()
    {
        // Both flags are cleared so Update stops moving the indicator; the source slot index is
        // left as it was.
        isDragingSkillWithGamepad = false;
        isDragingSkill = false;
        swapSkillIndicator.DeactivateSwapIndicator();
    }

    public void SwapSkills(int dropSlotIndex)
    {
        // A slot that is not swappable refuses the drop with the return sound and no change.
        if (!skillIndicators[dropSlotIndex].isSwapable)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");
            return;
        }

        // The player swaps the skill order first; the UI fill amounts below are then swapped to
        // match.
        StageManager.instance.player.SwapSkillOrder(currentSwapingSlotIndex, dropSlotIndex);

        // Fill amounts are exchanged so each cooldown display moves with its skill: slot 0 at 0.25
        // and slot 2 at 1.0 become slot 0 at 1.0 and slot 2 at 0.25.
        float currentSkillCooldown = skillIndicators[currentSwapingSlotIndex].GetIndicatorFillAmount();
        skillIndicators[currentSwapingSlotIndex].SetIndicatorFillAmount(skillIndicators[dropSlotIndex].GetIndicatorFillAmount());
        skillIndicators[dropSlotIndex].SetIndicatorFillAmount(currentSkillCooldown);

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
    }

    //controls
    public void OnNavigate(InputAction.CallbackContext context)
    {
        // Priority is settings, tutorial menu, level up, pause; chest and end screens get no
        // navigation from here.
        if (isSettingsMenuActive)
        {
            settingsMenuManager.OnNavigate(context);
        }
        else if (isTutorialMenuActive)
        {
            tutorialMenuManager.OnNavigate(context);
        }
        else if (isLevelUIActive)
        {
            levelUpUIManager.OnNavigate(context);
        }
        else if (isPauseMenuActive)
        {
            pauseMenuManager.OnNavigate(context);
        }
    }

    public void OnScroll(InputAction.CallbackContext context)
    {
        // Scroll reaches only the tutorial menu, and not while settings is open on top of it.
        if (!isSettingsMenuActive)
        {
            if (isTutorialMenuActive)
            {
                tutorialMenuManager.OnScroll(context);
            }
        }
    }

    public void OnSelect(InputAction.CallbackContext context)
    {
        // Only the performed phase acts, so one press gives one action rather than one per phase.
        if (context.performed)
        {
            if (isSettingsMenuActive)
            {
                settingsMenuManager.OnSubmit(context);
            }
            else if (isTutorialMenuActive)
            {
                tutorialMenuManager.OnSubmit(context);
            }
            else if (isChestUIActive)
            {
                // On a chest, submit just hides it; ChestUIFinishedHiding later clears the flag
                // and the audio pause.
                chestUIManager.HideUI();
            }
            else if (isLevelUIActive)
            {
                levelUpUIManager.OnSelect();
            }
            else if (isPauseMenuActive)
            {
                pauseMenuManager.OnSubmit(context);
            }
            else if (isStageFinishUIActive)
            {
                // The clear screen confirms by ending the stage, the fail screen by retrying it.
                StageManager.instance.EndStage();
            }
            else if (isStageFailedUIActive)
            {
                StageManager.instance.RetryStage();
            }
        }
    }

    public void OnGoBack(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            // An in-game tutorial takes Go Back before any menu because it lies above them all.
            if (isShowingInGameTutorial)
            {
                currentTutorial.OnCancel(context);
            }
            else if (isSettingsMenuActive)
            {
                settingsMenuManager.OnCancel(context);
            }
            else if (isTutorialMenuActive)
            {
                tutorialMenuManager.OnCancel(context);
            }
            else if (isLevelUIActive)
            {
                levelUpUIManager.OnCancel(context);
            }
            else if (isPauseMenuActive)
            {
                pauseMenuManager.OnCancel(context);
            }
            else if (isStageFailedUIActive)
            {
                // Only the fail screen has a back action here, which exits the stage; the clear
                // screen ignores it.
                StageManager.instance.ExitStage();
            }
        }
    }

    public void OnTurnPageLeft(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            if (isShowingInGameTutorial)
            {
                currentTutorial.MoveCursorLeft();
            }
            else if (isTutorialMenuActive)
            {
                tutorialMenuManager.MoveCursorLeft();
            }
            else if (isLevelUIActive)
            {
                // On the level-up screen the page buttons mean reroll (left) and remove (right),
                // not page turns.
                levelUpUIManager.OnReroll();
            }
            else if (isStageFailedUIActive)
            {
                stageFailUIManager.TurnPageLeft();
            }
            else if (isStageFinishUIActive)
            {
                stageClearUIManager.TurnPageLeft();
            }
        }
    }

    public void OnTurnPageRight(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            if (isShowingInGameTutorial)
            {
                currentTutorial.MoveCursorRight();
            }
            else if (isTutorialMenuActive)
            {
                tutorialMenuManager.MoveCursorRight();
            }
            else if (isLevelUIActive)
            {
                levelUpUIManager.OnRemove();
            }
            else if (isStageFailedUIActive)
            {
                stageFailUIManager.TurnPageRight();
            }
            else if (isStageFinishUIActive)
            {
                stageClearUIManager.TurnPageRight();
            }
        }
    }

    public void OnRightTriggerPress(InputAction.CallbackContext context)
    {

    }

    public void OnSpecialAction(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            // Special action and swap menu input reach only the level-up or pause screen, level up
            // first.
            if (isLevelUIActive)
            {
                levelUpUIManager.OnSpecialAction(context);
            }
            else if (isPauseMenuActive)
            {
                pauseMenuManager.OnSpecialAction(context);
            }
        }
    }

    public void OnSwapMenu(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            if (isLevelUIActive)
            {
                levelUpUIManager.OnSwapMenu(context);
            }

            else if (isPauseMenuActive)
            {
                pauseMenuManager.OnSwapMenu(context);
            }
        }
    }

    public void InitializeSkillAutoSettings()
    {
        // Saved per-class auto settings are loaded only when this setting loads as false;
        // otherwise the indicators keep their current state.
        if( !SettingsManager.instance.LoadAutoBetweenRunsSetting() )
        {
            Dictionary<int, bool> autoSkillsSettings = SettingsManager.instance.LoadSkillsAutoSettings(GameplayManager.instance.GetChosenClass());
            // A null result means there is nothing saved, and the loop is skipped.
            if(autoSkillsSettings != null)
            {
                foreach (var skillsAutoSetting in autoSkillsSettings)
                {
                    // Keys follow the saved list (GetSkillIndicators): the skill slots, then 5 for
                    // the special and 6 for the basic attack, which go to their own indicators. Any
                    // other key within range goes to the skill slot with that index.
                    if ( skillsAutoSetting.Key <= skillIndicators.Count+1 )
                    {
                        // Keys 5 and 6 are taken first, so they reach the special and basic
                        // indicators even if skillIndicators holds more slots.
                        if (skillsAutoSetting.Key == 5)
                        {
                            specialAttackIndicator.InitializeAutoSetting(skillsAutoSetting.Value);
                        }
                        else if (skillsAutoSetting.Key == 6)
                        {
                            basicAttackIndicator.InitializeAutoSetting(skillsAutoSetting.Value);
                        }
                        else
                        {
                            skillIndicators[skillsAutoSetting.Key].InitializeAutoSetting(skillsAutoSetting.Value);
                        }

                    }
                }
            }
        }
        
    }

    public List<ActionIndicator> GetSkillIndicators()
    {
        // A copy, so the special and basic attack indicators are not added to skillIndicators
        // itself.
        List<ActionIndicator> mergedSkillsUIList = new List<ActionIndicator>(skillIndicators);
        // Order is the skill slots by index, then special, then basic; with five slots the special
        // sits at 5 and the basic at 6.
        mergedSkillsUIList.Add(specialAttackIndicator);
        mergedSkillsUIList.Add(basicAttackIndicator);

        return mergedSkillsUIList;
    }

    public ActiveSkillTooltip GetTooltip()
    {
        return tooltip;
    }

    public SkillType GetSkillType(int skillID)
    {
        // The special is checked before the dodge, and any other ID, unknown ones included, counts
        // as an active skill.
        if (specialAttackIndicator.GetSkillID() == skillID)
        {
            return SkillType.SpecialSkill;
        }

        if (dodgeIndicator.GetSkillID() == skillID)
        {
            return SkillType.DodgeSkill;
        }

        return SkillType.Active;
    }

    public int GetSkillIndicatorIndex(int skillID)
    {
        // Searches skill slots only, returns the first match, and gives -1 when no slot holds the
        // ID.
        for (int i = 0; i < skillIndicators.Count; i++)
        {
            if (skillIndicators[i].GetSkillID() == skillID)
            {
                return i;
            }
        }

        return -1;
    }

    public string GetSkillName(int skillID)
    {
        for (int i = 0; i < skillIndicators.Count; i++)
        {
            if (skillIndicators[i].GetSkillID() == skillID)
            {
                // Like GetSkillIndicatorIndex, the first matching slot wins; "-" is returned when
                // none matches.
                return skillIndicators[i].skillName.GetLocalizedString();
            }
        }

        return "-";
    }

    public void ShowNextActiveSkill()
	{
        // The skill manager is looked up on the player on each call.
        StageManager.instance.player.GetComponent<CharacterSkillManager>().ShowNextActiveSkill();
    }

    public void ShowPreviousActiveSkill()
    {
        StageManager.instance.player.GetComponent<CharacterSkillManager>().ShowPreviousActiveSkill();
    }

    public void DefineLocalizationSkillSelected(int skillID)
    {
        // The skill is found by ID on the player's skill manager and handed to the level-up screen
        // for its description.
        levelUpUIManager.DefineSkillToShowDescription(StageManager.instance.player.GetComponent<CharacterSkillManager>().GetSkillByID(skillID));
    }

    public GameObject AddArrowIndicatorToPanel(Transform target, GameObject arrowPrefab)
    {
        // The panel makes the arrow that points at target and returns it to the caller.
        return directionIndicatorPanel.AddIndicatorArrow(target, arrowPrefab);
    }
}
