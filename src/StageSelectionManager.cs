/*
 * Runs the stage-selection map. On Start it loads the stage buff chances and passes them through
 * the blessing system, indexes and initializes the stage indicators, and reselects the stage
 * chosen last time. It then either plays a reveal coroutine for a just-completed stage or rolls or
 * restores the stage buffs. Input callbacks move the selection between stages in a selectable
 * state and start fade coroutines that load other scenes. While isChangingScene is set, all input
 * is ignored. While isChestOpen is set, the confirm, back and special actions only close the chest
 * panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Localization;
using UnityEngine.UI;

public class StageSelectionManager : MonoBehaviour
{
    /// <summary>
    /// List position is each stage's index: Start writes it with SetIndex, and neighbour moves read
    /// stageIndex to find the way back into this list.
    /// </summary>
    public List<StageSelectionIndicator> stages = new List<StageSelectionIndicator>();
    public GameObject selector;
    public MaterialHolderUI materialHolder;

    public List<Image> blackBars = new List<Image>();

    public TextMeshProUGUI stageNameText;
    public SceneTransitionManager sceneTransitionManager;
    public PlayerInput playerInput;
    public UIButtonManager buttonManager;
    public CrosshairUI crosshairCursor;
    /// <summary>
    /// Kept in step with GameplayManager.lastScreenControlScheme, so the next screen can adapt to
    /// the same scheme.
    /// </summary>
    public string currentControlScheme;
    public SoundEffectsManager soundEffectsManager;

    public NotificationPanel notificationPanel;
    public ChestUIManager chestManager;
    public VillageEventNotification villageEventNotificationPanel;

    public GameObject goldBuffHolder;
    public GameObject materialBuffHolder;
    public GameObject fieldBuffHolder;

    /// <summary>
    /// Per-buff-type chances: loaded from the save in Start, raised by blessings, then passed to
    /// every stage's buff roll.
    /// </summary>
    public List<StageBuffInfo> stageBuffSpawnChances = new List<StageBuffInfo>();

    public LocalizedString commingSoonNotification;
    public LocalizedString merchantEventNotification;
    public LocalizedString shipEventNotification;
    public LocalizedString multipleEventsNotification;
    public LocalizedString specialEventNotification;
    public LocalizedString stageNameLocalizedString;

    /// <summary>
    /// Per-axis latches make a held stick move the selection one step. They clear only when that
    /// axis comes back inside (-0.5, 0.5).
    /// </summary>
    private bool alreadyMovedHorizontal = false;
    private bool alreadyMovedVertical = false;

    /// <summary>
    /// -1 means nothing has been selected yet; SetSelectedStage treats it as 0 when it clears the
    /// previous selection.
    /// </summary>
    private int currentIndex = -1;

    /// <summary>
    /// Set by the reveal coroutines and the scene-leaving coroutines. Within this class, only
    /// FinishedRevealingNewStage clears it.
    /// </summary>
    private bool isChangingScene;
    /// <summary>
    /// Set by OpenChestStage and cleared by ChestClosed.
    /// </summary>
    private bool isChestOpen;

    /// <summary>
    /// GoToVillage only works while this is true; CheckVillageEvent sets it.
    /// </summary>
    private bool isVillageNotificationActive;

    /// <summary>
    /// The first UpdateControlScheme call is dropped, so the scheme restored in Start stays in
    /// place until a later change is reported.
    /// </summary>
    private bool ignoreFirstUpdateControlScheme = true;

    /// <summary>
    /// Overall buff chance, loaded from the save and then adjusted by the blessing system.
    /// </summary>
    [SerializeField]
    private float stageBuffChance;

    private void Start()
    {
        foreach(Image blackBar in blackBars)
        {
            blackBar.enabled = true;
        }

        // The saved chance is read first and then replaced by the blessing-adjusted value.
        stageBuffChance = SaveStateManager.instance.LoadStageBuffChance();
        stageBuffChance = BlessingSystemManager.instance.ApplyBlessingToStageBuffChance(stageBuffChance);

        SaveStateManager.instance.LoadStageBuffChances(stageBuffSpawnChances);

        BlessingSystemManager.instance.ApplyBlessingToSpecificStageBuffChances(stageBuffSpawnChances);

        GameplayManager.instance.SetChosenAreaStateAmount(stages.Count);

        int selectedStageIndex = 0;

        currentIndex = -1;

        // Indices are set in a full separate pass, so every indicator already has its index before
        // any Initialize runs.
        for (int i = stages.Count - 1; i >= 0; i--)
        {
            stages[i].SetIndex(i);
        }

        // The loop runs backwards, so when several stages share the chosen scene name, the lowest
        // index is written last and wins. With no match, or no chosen stage, index 0 is selected.
        for (int i = stages.Count - 1; i >= 0; i--)
        {
            stages[i].Initialize();

            if (GameplayManager.instance.GetChosenStage() != null && stages[i].nextSceneName == GameplayManager.instance.GetChosenStage())
            {
                selectedStageIndex = i;
            }
        }

        // Selection has to happen first, because the completion branch below reads
        // stages[currentIndex].
        SetSelectedStage(selectedStageIndex);
        //If a stage was completed previously, we wait a bit to reveal the next stage before performing stage buffs on all stages
        if (GameplayManager.instance.hasCompletedStage)
        {
            if (GameplayManager.instance.lastExitWasSecret)
            {
                // The stage just left through a secret exit is checked through the current stage's
                // secretStages list, at the exit index that was recorded.
                if (stages[currentIndex].secretStages[GameplayManager.instance.completedStageExitIndex].state == StageState.Secret)
                {
                    StartCoroutine(RevealSecretStageRoutine());
                }
                else
                {
                    CheckForStageBuffs();
                }
            }
            else
            {
                // A stage that is not yet Completed here has just been won, so the reveal routine
                // completes it on screen.
                if (stages[currentIndex].state != StageState.Completed)
                {
                    StartCoroutine(RevealNextStageRoutine());
                }
                else
                {
                    CheckForStageBuffs();
                }
            }

            // When a reveal starts, buffs are not rolled here; that waits for
            // StageCompleteAnimationFinished, after the reveal animation.
            GameplayManager.instance.hasCompletedStage = false;
        }
        else
        {
            //If no stage was completed before, perform stage buffs on all stages.
            CheckForStageBuffs();
        }
      

        // The UI starts out matching the control scheme used on the previous screen.
        buttonManager.AdaptUIForControlScheme(GameplayManager.instance.lastScreenControlScheme);

        crosshairCursor.AdaptForControlScheme(GameplayManager.instance.lastScreenControlScheme);

        CheckVillageEvent();
        CheckIfAllStagesAreComplete();

        MenuMusicManager.instance.StartMenuMusic();
    }

    public void SetSelectedStage(int index)
    {
        // Reselecting the current stage returns early, so there is no repeated toggle or UI
        // refresh.
        if(currentIndex == index)
        {
            return;
        }

        // On the first call the stage at 0 is the one deselected. For example, Start selecting 3
        // turns off stage 0 and turns on stage 3.
        if (currentIndex == -1)
        {
            currentIndex = 0;
        }


        stages[currentIndex].ToggleSelection(false);
        currentIndex = index;
        stages[currentIndex].ToggleSelection(true);


        // The selector sits 0.3 units above the selected indicator, at z 0.
        selector.transform.position = new Vector3(stages[currentIndex].transform.position.x, stages[currentIndex].transform.position.y + 0.3f, 0f);

        if (stages[currentIndex].hasSpecialName)
        {
            stageNameText.text = stages[currentIndex].areaName;
        }
        else
        {
            // Without a special name, the localized prefix, a space and the areaName are joined
            // together.
            stageNameText.text = stageNameLocalizedString.GetLocalizedString() + " " + stages[currentIndex].areaName;
        }
        

        // The buff icons are refreshed for the newly selected stage.
        DefineBuffUI();

        materialHolder.SetMaterials(stages[currentIndex].areaMaterials);
    }

    private void DefineBuffUI()
    {
        // Each known buff turns on exactly one holder and None hides all three. Any other value
        // leaves the holders as they are.
        switch (stages[currentIndex].currentBuff)
        {
            default:
                break;
            case StageBuff.None:
                goldBuffHolder.SetActive(false);
                materialBuffHolder.SetActive(false);
                fieldBuffHolder.SetActive(false);
                break;
            case StageBuff.Gold:
                goldBuffHolder.SetActive(true);
                materialBuffHolder.SetActive(false);
                fieldBuffHolder.SetActive(false);
                break;
            case StageBuff.Material:
                goldBuffHolder.SetActive(false);
                materialBuffHolder.SetActive(true);
                fieldBuffHolder.SetActive(false);
                break;
            case StageBuff.Field:
                goldBuffHolder.SetActive(false);
                materialBuffHolder.SetActive(false);
                fieldBuffHolder.SetActive(true);
                break;
        }
    }

    public void OnNavigateUI(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        if (isChestOpen)
        {
            return;
        }

        // Each axis needs 0.5 to count as a move. A diagonal of (0.7, 0.7) moves right and then up
        // in the same callback.
        Vector2 inputAxis = context.ReadValue<Vector2>();

        if (!alreadyMovedHorizontal)
        {
            if (inputAxis.x >= 0.5f)
            {
                MoveSelectorRight();

                alreadyMovedHorizontal = true;
            }
            else if (inputAxis.x <= -0.5f)
            {
                MoveSelectorLeft();
                alreadyMovedHorizontal = true;
            }
        }
        else
        {
            if (inputAxis.x < 0.5f && inputAxis.x > -0.5f)
            {
                alreadyMovedHorizontal = false;
            }
        }

        if (!alreadyMovedVertical)
        {
            if (inputAxis.y >= 0.5f)
            {
                MoveSelectorUp();

                alreadyMovedVertical = true;
            }
            else if (inputAxis.y <= -0.5f)
            {
                MoveSelectorDown();
                alreadyMovedVertical = true;
            }
        }
        else
        {
            if (inputAxis.y < 0.5f && inputAxis.y > -0.5f)
            {
                alreadyMovedVertical = false;
            }
        }

    }

    public void MoveSelectorLeft()
    {
        // With a navigation helper, only its explicit left neighbour is tried. Without one, the
        // list is scanned downward.
        if(stages[currentIndex].navigationHelper != null)
        {
            StageSelectionIndicator stageToTheLeft = stages[currentIndex].navigationHelper.stageToTheLeft;

            if(stageToTheLeft != null)
            {
                // Only Revealed, Completed and ExitsMissing stages can be selected. Any other
                // neighbour blocks the move.
                if (stageToTheLeft.state == StageState.Revealed || stageToTheLeft.state == StageState.Completed || stageToTheLeft.state == StageState.ExitsMissing)
                {
                    soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");
                    SetSelectedStage(stageToTheLeft.stageIndex);
                }
            }
            
        }
        else
        {

            // The scan skips stages that cannot be selected. For example, from 4 with stage 3 not
            // selectable and stage 2 Revealed, the selection goes to 2.
            for (int i = currentIndex - 1; i >= 0; i--)
            {
                if (stages[i].state == StageState.Revealed || stages[i].state == StageState.Completed || stages[i].state == StageState.ExitsMissing)
                {
                    soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");
                    SetSelectedStage(i);
                    break;
                }
            }
        }
    }

    public void MoveSelectorRight()
    {
        if (stages[currentIndex].navigationHelper != null)
        {
            StageSelectionIndicator stageToTheRight = stages[currentIndex].navigationHelper.stageToTheRight;

            if (stageToTheRight != null)
            {
                if (stageToTheRight.state == StageState.Revealed || stageToTheRight.state == StageState.Completed || stageToTheRight.state == StageState.ExitsMissing)
                {
                    soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");
                    SetSelectedStage(stageToTheRight.stageIndex);
                }
            }
        }
        else
        {
            // The scan goes upward through the list to the first stage that can be selected.
            for (int i = currentIndex + 1; i < stages.Count; i++)
            {
                if (stages[i].state == StageState.Revealed || stages[i].state == StageState.Completed || stages[i].state == StageState.ExitsMissing)
                {
                    soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");
                    SetSelectedStage(i);
                    break;
                }
            }
        }

    }

    /// <summary>
    /// Vertical moves depend entirely on a navigation helper; without one the selection stays put.
    /// </summary>
    public void MoveSelectorUp()
    {
        if (stages[currentIndex].navigationHelper != null)
        {
            StageSelectionIndicator stageAbove = stages[currentIndex].navigationHelper.stageAbove;

            if(stageAbove != null)
            {
                if (stageAbove.state == StageState.Revealed || stageAbove.state == StageState.Completed || stageAbove.state == StageState.ExitsMissing)
                {
                    soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");
                    SetSelectedStage(stageAbove.stageIndex);
                }
            }
        }

    }

    /// <summary>
    /// Uses the helper's stageBelow with the same state filter as the other moves.
    /// </summary>
    public void MoveSelectorDown()
    {

        if (stages[currentIndex].navigationHelper != null)
        {
            StageSelectionIndicator stageBelow = stages[currentIndex].navigationHelper.stageBelow;

            if (stageBelow != null)
            {
                if (stageBelow.state == StageState.Revealed || stageBelow.state == StageState.Completed || stageBelow.state == StageState.ExitsMissing)
                {
                    soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");
                    SetSelectedStage(stageBelow.stageIndex);
                }
            }
        }
    }

    /// <summary>
    /// Within this class, this is the only place that clears isChestOpen, which gives input back to
    /// the map.
    /// </summary>
    public void ChestClosed()
    {
        isChestOpen = false;
    }

    public void OnSelectUI(InputAction.CallbackContext context) 
    {
        if (isChangingScene)
        {
            return;
        }

        // Only the performed phase acts, so a single press triggers one action.
        if (context.performed)
        {
            if (isChestOpen)
            {
                chestManager.HideUI();
            }
            else
            {
                switch (stages[currentIndex].stageType)
                {
                    default:
                        break;
                    case StageType.Normal:
                        // Normal and Boss stages differ only in the isAreaBossStage flag they
                        // write before the transition.
                        GameplayManager.instance.isAreaBossStage = false;
                        PerformAreaTransition(stages[currentIndex].nextSceneName);
                        break;
                    case StageType.Chest:
                        // The as casts need the indicator's class to match its stageType.
                        OpenChestStage(stages[currentIndex] as ChestStage);
                        break;
                    case StageType.Mimic:
                        OpenMimicStage(stages[currentIndex] as MimicStage);
                        break;
                    case StageType.Boss:
                        GameplayManager.instance.isAreaBossStage = true;
                        PerformAreaTransition(stages[currentIndex].nextSceneName);
                        break;

                }
            }
        }
    }

    public void OnGoBack(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        if (context.performed)
        {
            if (isChestOpen)
            {
                chestManager.HideUI();
            }
            else
            {
                GoBack();
            }
        }
    }

    public void OnSpecialActionUI(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        if (context.performed)
        {
            if (isChestOpen)
            {
                chestManager.HideUI();
            }
            else
            {
                // The special action opens the village, which only goes ahead while a village
                // notification is active.
                GoToVillage();
            }
        }
    }

    public void UpdateControlScheme()
    {
        if (ignoreFirstUpdateControlScheme)
        {
            ignoreFirstUpdateControlScheme = false;
            return;
        }

        currentControlScheme = playerInput.currentControlScheme;
        // The new scheme is copied to GameplayManager so later screens start with it.
        GameplayManager.instance.lastScreenControlScheme = currentControlScheme;
        buttonManager.AdaptUIForControlScheme(currentControlScheme);

        crosshairCursor.AdaptForControlScheme(currentControlScheme);
    }

    public bool IsChangingScene()
    {
        return isChangingScene;
    }

    /// <summary>
    /// Ends the input block that a reveal coroutine started.
    /// </summary>
    public void FinishedRevealingNewStage()
    {
        isChangingScene = false;
    }

    public void PerformAreaTransition(string nextSceneName, bool dontPlayTransitionSound = false)
    {
        if (!isChangingScene)
        {
            // The availability check reads the currently selected stage. An unavailable stage
            // shows the coming-soon notification and nothing is loaded.
            if (stages[currentIndex].isUnavailable)
            {
                notificationPanel.ShowNotification(commingSoonNotification.GetLocalizedString(), true);
            }
            else
            {
                StartCoroutine(GoToCharacterSelection(nextSceneName, dontPlayTransitionSound));
            }
        }
    }

    public void ShowVillageNotification(MerchantType merchantType, string notificationText)
    {
        notificationPanel.ShowNotification(notificationText);
    }

    public void GoBack()
    {
        if (!isChangingScene)
        {
            StartCoroutine(GoBackToAreaSelection());
        }

    }

    public void GoToVillage()
    {
        if (!isChangingScene)
        {
            if (isVillageNotificationActive)
            {
                StartCoroutine(GoBackToVillage());
            }
        }
    }

    public void OpenChestStage(ChestStage chestStage)
    {
        // Only a Revealed chest can be opened. The achievement check receives the counter after it
        // has been incremented.
        if (chestStage.state == StageState.Revealed)
        {
            chestStage.CompleteStage();
            isChestOpen = true;
            SaveStateManager.instance.IncreaseAmountOfHiddenChestsOpened();
            SteamStatsManager.instance.EarnHiddenChestOpenedAchievement(SaveStateManager.instance.GetAmountOfHiddenChestsOpened());
            chestManager.ShowOverworldMaterialChest(chestStage.chestGoldAmount, chestStage.chestMaterials);
        }
    }

    public void OpenMimicStage(MimicStage mimicStage)
    {
        // A Revealed mimic stage is handed to the chest manager's mimic view.
        if (mimicStage.state == StageState.Revealed)
        {
            chestManager.ShowMimicChest(mimicStage);
        }
    }

    private void CheckVillageEvent()
    {
        // Extra content takes priority: its notification replaces any merchant notifications.
        if (GameplayManager.instance.hasUnlockedExtraContent)
        {
            villageEventNotificationPanel.gameObject.SetActive(true);
            villageEventNotificationPanel.ShowNewCharacterEventNotification();
            notificationPanel.ShowNotification(specialEventNotification.GetLocalizedString());
            isVillageNotificationActive = true;
        }
        else
        {
            int amountOfMerchants = 0;

            if (GameplayManager.instance.IsMerchantVisiting())
            {
                amountOfMerchants++;
            }

            if (GameplayManager.instance.IsShipMerchantVisiting())
            {
                amountOfMerchants++;
            }

            // With no visiting merchants the village shortcut is turned off and no panel is shown.
            if (amountOfMerchants == 0)
            {
                isVillageNotificationActive = false;
                return;
            }

            // With exactly one visitor, the kind that is visiting picks which notification is
            // shown.
            if (amountOfMerchants == 1)
            {
                if (GameplayManager.instance.IsMerchantVisiting())
                {
                    villageEventNotificationPanel.gameObject.SetActive(true);
                    villageEventNotificationPanel.ShowMerchantEventNotification(GameplayManager.instance.GetVisitingMerchantType());
                    notificationPanel.ShowNotification(merchantEventNotification.GetLocalizedString());
                    isVillageNotificationActive = true;
                }
                else if (GameplayManager.instance.IsShipMerchantVisiting())
                {
                    villageEventNotificationPanel.gameObject.SetActive(true);
                    villageEventNotificationPanel.ShowShipMerchantEventNotification(GameplayManager.instance.GetVisitingShipMerchantType());
                    notificationPanel.ShowNotification(shipEventNotification.GetLocalizedString());
                    isVillageNotificationActive = true;
                }
            }
            else
            {
                // With both merchant kinds visiting, one combined notification is shown.
                villageEventNotificationPanel.gameObject.SetActive(true);
                villageEventNotificationPanel.ShowMultipleEventNotification();
                notificationPanel.ShowNotification(multipleEventsNotification.GetLocalizedString());
                isVillageNotificationActive = true;
            }
        }
    }

    private IEnumerator RevealNextStageRoutine()
    {
        isChangingScene = true;

        // Waits for the incoming scene fade to finish, then 0.8 s of real time that timeScale does
        // not affect, before completing the stage. isChangingScene stays set until
        // FinishedRevealingNewStage.
        while (sceneTransitionManager.isTransitioning){
            yield return null;
        }

        yield return new WaitForSecondsRealtime(0.8f);
        stages[currentIndex].CompleteStage();
        GameplayManager.instance.hasCompletedStage = false;
    }

    private IEnumerator RevealSecretStageRoutine()
    {
        isChangingScene = true;

        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        yield return new WaitForSecondsRealtime(0.8f);
        stages[currentIndex].RevealSecretStage();
        // The secret-exit counter goes up before the achievement check, so the check sees the new
        // total.
        SaveStateManager.instance.IncreaseAmountOfSecretExitsRevealed();
        SteamStatsManager.instance.EarnRevealSecretExitAchievement(SaveStateManager.instance.GetAmountOfSecretExitsRevealed());
        GameplayManager.instance.hasCompletedStage = false;
    }

    public void PlayHoverSound()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");
    }

    private void CheckForStageBuffs()
    {
        // When GameplayManager asks for a check, every stage rolls a buff, the result is saved and
        // the flag is cleared. Later visits then restore the saved buffs instead of rolling again.
        if (GameplayManager.instance.ShouldCheckForStageBuffs())
        {
            for (int i = 0; i < stages.Count; i++)
            {
                stages[i].CheckForStageBuff(stageBuffChance, stageBuffSpawnChances);
            }

            GameplayManager.instance.SaveAreaBuffs(stages);
            GameplayManager.instance.SetStageBuffsCheck(false);
        }
        else
        {
            Dictionary<int, StageBuff> savedStageBuff = GameplayManager.instance.GetSavedStageBuffs();

            // With no saved buffs, the stages roll fresh, the same way as when a check is
            // requested.
            if(savedStageBuff == null)
            {
				for (int i = 0; i < stages.Count; i++)
				{
					stages[i].CheckForStageBuff(stageBuffChance, stageBuffSpawnChances);
				}

				GameplayManager.instance.SaveAreaBuffs(stages);
				GameplayManager.instance.SetStageBuffsCheck(false);
			}
            else
            {
                foreach (KeyValuePair<int, StageBuff> buff in savedStageBuff)
                {
                    // Keys past the end of the list are skipped. For example, with 5 stages a key
                    // of 5 is ignored.
                    if(buff.Key <= stages.Count - 1)
                    {
                        stages[buff.Key].SetStageBuff(buff.Value);
                    }
                }
            }

            
        }

        // Buffs may have changed after the selection was made, so the icons for the current stage
        // are shown again.
        DefineBuffUI();

    }

    /// <summary>
    /// When a reveal ran in Start, this call performs the buff roll that Start held back.
    /// </summary>
    public void StageCompleteAnimationFinished()
    {
        CheckForStageBuffs();
    }

    private void CheckIfAllStagesAreComplete()
    {
        bool allStagesComplete = true;

        for (int i = 0; i < stages.Count; i++) 
        {
            // Stages flagged ignoreForAreaCompletionAchievement do not count. With an empty list,
            // or only flagged stages, the achievement is granted.
            if(stages[i].ignoreForAreaCompletionAchievement == false)
            {
                if (stages[i].state != StageState.Completed)
                {
                    allStagesComplete = false;
                    break;
                }
            }
        }

        if (allStagesComplete)
        {
            SteamStatsManager.instance.EarnAllAreaStagesWinAchievement(GameplayManager.instance.GetChosenArea());
        }
    }

    private IEnumerator GoToCharacterSelection(string nextSceneName, bool dontPlayTransitionSound = false)
    {
        if (!dontPlayTransitionSound)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_SelectStage");
        }

        isChangingScene = true;
        // The chosen scene, index and buff are stored before the fade, so the character selection
        // screen can read them.
        GameplayManager.instance.SetChosenStage(nextSceneName, currentIndex, stages[currentIndex].currentBuff);
        sceneTransitionManager.PerformFadeIn();

        // The scene loads only after the fade has finished.
        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        SceneManager.LoadScene("CharacterSelectionScreen");
    }

    private IEnumerator GoBackToAreaSelection()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_Return");
        isChangingScene = true;
        sceneTransitionManager.PerformFadeIn();

        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        // Localization mode returns to a separate area-selection scene.
        if (GameplayManager.instance.IsLocalizationModeActive())
        {
            SceneManager.LoadScene("AreaSelectionLocalization");
        }
        else
        {
            SceneManager.LoadScene("AreaSelection");
        }
    }

    private IEnumerator GoBackToVillage()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_SelectStage");
        isChangingScene = true;
        sceneTransitionManager.PerformFadeIn();

        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        SceneManager.LoadScene("Village");
    }

    private void UnlockAllStages()
    {
        for (int i = 0; i < stages.Count; i++)
        {
            // Every stage of the chosen area is saved as Completed, keyed by each stage's own
            // stageIndex.
            SaveStateManager.instance.SaveStageState(GameplayManager.instance.GetChosenAreaIndex(), stages[i].stageIndex, StageState.Completed);
        }
    }
}

/// <summary>
/// One chance per buff type. Blessings look up an entry by buffType and add to its buffChance in
/// place.
/// </summary>
[System.Serializable]
public class StageBuffInfo
{
    public StageBuff buffType;
    public float buffChance;
}
