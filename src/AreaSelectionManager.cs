/*
 * Runs the area map screen. Start loads every area's saved state, initializes the areas, reselects
 * the area last entered and, when returning from a finished area, runs the completion step or the
 * secret-reveal step once the fade has ended. Selection changes by pointer hover, by the navigate
 * callback or by neighbour links, and each of these routes ends in SetSelectedArea, which moves
 * the selector and updates the name text and the material strip. The isChangingScene flag is set
 * by reveals and scene transitions. The input callbacks and transition methods return early while
 * it is set.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AreaSelectionManager : MonoBehaviour
{
    public List<AreaSelectionIndicator> areas = new List<AreaSelectionIndicator>();

    public GameObject selector;
    public MaterialHolderUI materialHolder;

    public TextMeshProUGUI areaNameText;

    public List<Image> blackBars = new List<Image>();
    public SceneTransitionManager sceneTransitionManager;

    public PlayerInput playerInput;
    public UIButtonManager buttonManager;
    public NotificationPanel notificationPanel;
    public CrosshairUI crosshairCursor;
    public string currentControlScheme;
    public SoundEffectsManager soundEffectsManager;
    public VillageEventNotification villageEventNotificationPanel;

    /// <summary>
    /// The first UpdateControlScheme call is skipped. This keeps the scheme restored from
    /// GameplayManager in Start until a later change arrives.
    /// </summary>
    private bool ignoreFirstUpdateControlScheme = true;

    [Header("Notification")]
    public LocalizedString commingSoonNotification;
    public LocalizedString merchantEventNotification;
    public LocalizedString shipEventNotification;
    public LocalizedString multipleEventsNotification;
    public LocalizedString specialEventNotification;

    //For UI navigation
    bool alreadyMovedHorizontal;
    /// <summary>
    /// The alreadyMoved flags latch after one step and clear only when the stick returns between
    /// -0.5 and 0.5. Holding a direction therefore moves the selection once.
    /// </summary>
    bool alreadyMovedVertical;
    /// <summary>
    /// Stays -1 until the first SetSelectedArea call, which treats -1 as its first pass.
    /// </summary>
    int currentIndex;
    /// <summary>
    /// Set by reveal routines and transitions. Cleared only through FinishedRevealingNewArea; a
    /// scene load otherwise replaces the whole object.
    /// </summary>
    bool isChangingScene;
    /// <summary>
    /// Set by CheckVillageEvent. GoToVillage only leaves the map while it is true.
    /// </summary>
    bool isVillageNotificationActive;
    //For UI navigation

    //Get states of all areas, set up areas
    void Start()
    {
        SaveStateManager.instance.CheckUnlockedStatuesAmount();
        // Achievement progress is re-reported each time the map loads, using the saved count of
        // revealed secret exits.
        SteamStatsManager.instance.EarnRevealSecretExitAchievement(SaveStateManager.instance.GetAmountOfSecretExitsRevealed());

        // The bars are turned on at start, before any fade runs.
        foreach (Image blackBar in blackBars)
        {
            blackBar.enabled = true;
        }

        int indexToStart = 0;
        // -1 makes the first SetSelectedArea call deselect area 0, which is a real index, before
        // it selects the start area.
        currentIndex = -1;

        // Every area loads its saved state before any Initialize runs, since a completed area
        // counts the states of the areas it reveals.
        for (int i = 0; i < areas.Count; i++)
        {
            areas[i].SetIndex(i);
        }

        for (int i = 0; i < areas.Count; i++)
        {
            areas[i].Initialize();

            // If no area matches the chosen name, or no area was chosen, the selection starts at
            // index 0. When several areas share the name, the last match wins.
            if(GameplayManager.instance.GetChosenArea() != null)
            {
                if(areas[i].areaName == GameplayManager.instance.GetChosenArea())
                {
                    indexToStart = i;
                }
            }
        }

        // After this call currentIndex is the start area, which the completion branches below
        // index into.
        SetSelectedArea(indexToStart);

        // Coming back from a completed area: the matching reveal runs as a coroutine so that it
        // waits for the incoming fade to end.
        if(GameplayManager.instance.hasCompletedArea)
        {
            if(GameplayManager.instance.hasCompletedSecretLastStage)
            {
                // The reveal runs only if that secret area is still Secret. A repeated clear of
                // the same secret stage reveals nothing, but the full-clear achievement check
                // still runs.
                if(areas[currentIndex].secretAreas[GameplayManager.instance.secretAreaIndexToOpen].state == StageState.Secret)
                {
                    StartCoroutine(RevealSecretAreaRoutine());
                }

                CheckIfLastAreaSelectedWasFullyCompleted();
            }
            else
            {
                // An area that is already Completed has every exit revealed, so no reveal step is
                // started.
                if(areas[currentIndex].state != StageState.Completed)
                {
                StartCoroutine(RevealNextAreaRoutine());
                }

                CheckIfLastAreaSelectedWasFullyCompleted();
            }

            // Clearing the flags stops the next map load from replaying the same completion.
            GameplayManager.instance.hasCompletedStage = false;
            GameplayManager.instance.hasCompletedArea = false;
            GameplayManager.instance.hasCompletedSecretLastStage = false;
        }
        else
        {
            // On a normal visit, saved stage results are checked against the current area states,
            // and missed unlocks are applied.
            CheckAreasUnlockStatus();
        }

        // UI hints follow the scheme remembered from the previous screen, since the first live
        // UpdateControlScheme call is ignored.
        buttonManager.AdaptUIForControlScheme(GameplayManager.instance.lastScreenControlScheme);
        crosshairCursor.AdaptForControlScheme(GameplayManager.instance.lastScreenControlScheme);
        CheckVillageEvent();

        MenuMusicManager.instance.StartMenuMusic();
    }

    public void SetSelectedArea(int index)
    {
        // The early return also stops the recursion, because ToggleSelection(true) calls back into
        // this method.
        if(currentIndex == index) { return; }

        if(currentIndex == -1)
        {
            //first pass
            currentIndex = 0;
        }

        // On the first pass this deselects area 0 even when the start area differs.
        areas[currentIndex].ToggleSelection(false);

        //Set selection
        currentIndex = index;

        // currentIndex is already updated at this point, so the callback from ToggleSelection
        // returns at the early check.
        areas[currentIndex].ToggleSelection(true);

        //move selector
        selector.transform.position = new Vector3(areas[currentIndex].transform.position.x,areas[currentIndex].transform.position.y + 0.3f, 0);

        // Uses GetAreaName, so subclasses can show a fixed name in place of the localized one.
        areaNameText.text = areas[currentIndex].GetAreaName();

        // Index 0 hides the material strip; every other area shows its material list.
        if(currentIndex == 0)
        {
            materialHolder.HideMaterialHolder();
        }
        else
        {
            materialHolder.SetMaterials(areas[currentIndex].areaMaterials);
        }
    }

    //Changes a area with left stick or arrow  keys
    public void OnNavigateUI(InputAction.CallbackContext context)
    {
        if(isChangingScene) { return; }

        // Each axis is handled on its own, so a diagonal push can move the selection both
        // horizontally and vertically in one callback.
        Vector2 input = context.ReadValue<Vector2>();

        //Horizontal
        if(!alreadyMovedHorizontal)
        {
            // Example: x = 0.7 moves right once, and x = 0.9 on the next callback does nothing. x
            // = 0.2 clears the latch, so the next push to 0.5 or more moves again.
            if(input.x >= 0.5f)
            {
                MoveSelectorRight();
                alreadyMovedHorizontal = true;
            }
            else if(input.x <= -0.5f)
            {
                MoveSelectorLeft();
                alreadyMovedHorizontal = true;
            }
        }
        else
        {
            if(input.x < 0.5f && input.x > -0.5f)
            {
                alreadyMovedHorizontal = false;
            }
        }

        //Vertical
        if(!alreadyMovedVertical)
        {
            if(input.y >= 0.5f)
            {
                MoveSelectorUp();
                alreadyMovedVertical = true;
            }
            else if(input.y <= -0.5f)
            {
                MoveSelectorDown();
                alreadyMovedVertical = true;
            }
        }
        else
        {
            if(input.y < 0.5f && input.y > -0.5f)
            {
                alreadyMovedVertical = false;
            }
        }
    }

    public void MoveSelectorLeft()
    {
        // With a helper, only the linked neighbour is tried, and nothing happens if it is missing
        // or not enterable.
        if(areas[currentIndex].navigationHelper != null)
        {
            AreaSelectionIndicator areaToSelect = areas[currentIndex].navigationHelper.areaToTheLeft;

            if(areaToSelect != null && (areaToSelect.state == StageState.Revealed || areaToSelect.state == StageState.Completed || areaToSelect.state == StageState.ExitsMissing))
            {
                soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");
                SetSelectedArea(areaToSelect.areaIndex);
            }
        }
        else
        {
            // Without a helper, the nearest enterable area at a lower index is selected, skipping
            // hidden and hinted areas.
            for(int i = currentIndex - 1; i >= 0; i--) 
            {
                if(areas[i].state == StageState.Revealed || areas[i].state == StageState.Completed || areas[i].state == StageState.ExitsMissing)
                {
                    soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");
                    SetSelectedArea(i);
                    return;
                }
            }
        }
    }

    public void MoveSelectorRight()
    {
        if(areas[currentIndex].navigationHelper != null)
        {
            AreaSelectionIndicator areaToSelect = areas[currentIndex].navigationHelper.areaToTheRight;

            if(areaToSelect != null && (areaToSelect.state == StageState.Revealed || areaToSelect.state == StageState.Completed || areaToSelect.state == StageState.ExitsMissing))
            {
                soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");
                SetSelectedArea(areaToSelect.areaIndex);
            }
        }
        else
        {
            for(int i = currentIndex + 1; i < areas.Count; i++) 
            {
                if(areas[i].state == StageState.Revealed || areas[i].state == StageState.Completed || areas[i].state == StageState.ExitsMissing)
                {
                    soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");
                    SetSelectedArea(i);
                    return;
                }
            }
        }
    }

     public void MoveSelectorUp()
    {
        // Up and down work only through a helper; areas without one ignore vertical input.
        if(areas[currentIndex].navigationHelper != null)
        {
            AreaSelectionIndicator areaToSelect = areas[currentIndex].navigationHelper.areaAbove;

            if(areaToSelect != null)
            {
                if(areaToSelect.state == StageState.Revealed || areaToSelect.state == StageState.Completed || areaToSelect.state == StageState.ExitsMissing)
                {
                    soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");
                    SetSelectedArea(areaToSelect.areaIndex);
                }
            }
        }
    }

    public void MoveSelectorDown()
    {
        if(areas[currentIndex].navigationHelper != null)
        {
            AreaSelectionIndicator areaToSelect = areas[currentIndex].navigationHelper.areaBelow;

            if(areaToSelect != null)
            {
                if(areaToSelect.state == StageState.Revealed || areaToSelect.state == StageState.Completed || areaToSelect.state == StageState.ExitsMissing)
                {
                    soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");
                    SetSelectedArea(areaToSelect.areaIndex);
                }
            }
        }
    }

    //Enters the selected area
    public void OnSelectUI(InputAction.CallbackContext context)
    {
        if(isChangingScene) { return; }
        
        // Only the performed phase acts, so one press triggers a single transition.
        if(context.performed)
        {
            PerformAreaTransition(areas[currentIndex].nextSceneName);
        }
    }

    //Goes to the village
    public void OnSpecialActionUI(InputAction.CallbackContext context)
    {
        if(isChangingScene) { return; }
        
        if(context.performed)
        {
            GoToVillage();
        }
    }

    //Goes back to the previous screen
    public void OnGoBack(InputAction.CallbackContext context)
    {
        if(isChangingScene) { return; }
        
        if(context.performed)
        {
            GoBack();
        }
    }

    public void GoToVillage()
    {
        if(isChangingScene) { return; }

        // Without an active village event notification, this input does nothing.
        if(isVillageNotificationActive)
        {
            StartCoroutine(GoBackToVillage());
        }
    }

    public void UpdateControlScheme()
    {
        // The stored scheme is updated only from the second call on. It is also written to
        // GameplayManager so that the next screen can restore it.
        if(ignoreFirstUpdateControlScheme)
        {
            ignoreFirstUpdateControlScheme = false;
            return;
        }

        currentControlScheme = playerInput.currentControlScheme;
        GameplayManager.instance.lastScreenControlScheme = currentControlScheme;
        buttonManager.AdaptUIForControlScheme(currentControlScheme);
        crosshairCursor.AdaptForControlScheme(currentControlScheme);
    }

    public bool IsChangingScene()
    {
        return isChangingScene;
    }

    public void PerformAreaTransition(string nextSceneName)
    {
        if(isChangingScene) { return; }

        // Availability is read from the selected area, not from the scene name passed in. An
        // unavailable area shows the notification and starts no transition.
        if(areas[currentIndex].isUnavailable)
        {
            notificationPanel.ShowNotification(commingSoonNotification.GetLocalizedString(), true);
            return;
        }

        StartCoroutine(GoToSelectedArea(nextSceneName));
    }

    public void GoBack()
    {
        if(isChangingScene) { return; }

        StartCoroutine(GoBackToTitleScreen());
    }

    public void PlayHoverSound()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");
    }

    public void FinishedRevealingNewArea()
    {
        // Releases the input lock that the reveal routines set.
        isChangingScene = false;
    }

    private void CheckVillageEvent()
    {
        // Extra content takes priority over merchant visits: only the special notification is
        // shown in that case.
        if(GameplayManager.instance.hasUnlockedExtraContent)
        {
            villageEventNotificationPanel.gameObject.SetActive(true);
            villageEventNotificationPanel.ShowNewCharacterEventNotification();
            notificationPanel.ShowNotification(specialEventNotification.GetLocalizedString(), false);
            isVillageNotificationActive = true;
        }
        else
        {
            // Example: merchant and ship both visiting gives 2, which shows the combined
            // notification. Exactly one shows that visitor's own panel, and 0 shows nothing.
            int amountOfEvents = 0;

            if(GameplayManager.instance.IsMerchantVisiting())
            {
                amountOfEvents++;
            }

            if(GameplayManager.instance.IsShipMerchantVisiting())
            {
                amountOfEvents++;
            }

            if(amountOfEvents == 0)
            {
                isVillageNotificationActive = false;
                return;
            }
            else if(amountOfEvents == 1)
            {
                if(GameplayManager.instance.IsMerchantVisiting())
                {
                    villageEventNotificationPanel.gameObject.SetActive(true);
                    villageEventNotificationPanel.ShowMerchantEventNotification(GameplayManager.instance.GetVisitingMerchantType());
                    notificationPanel.ShowNotification(merchantEventNotification.GetLocalizedString(), false);
                    isVillageNotificationActive = true;
                    return;
                }
                else if(GameplayManager.instance.IsShipMerchantVisiting())
                {
                    villageEventNotificationPanel.gameObject.SetActive(true);
                    villageEventNotificationPanel.ShowShipMerchantEventNotification(GameplayManager.instance.GetVisitingShipMerchantType());
                    notificationPanel.ShowNotification(shipEventNotification.GetLocalizedString(), false);
                    isVillageNotificationActive = true;
                }
            }
            else
            {
                villageEventNotificationPanel.gameObject.SetActive(true);
                villageEventNotificationPanel.ShowMultipleEventNotification();
                notificationPanel.ShowNotification(multipleEventsNotification.GetLocalizedString(), false);
                isVillageNotificationActive = true;
            }
        }
    }

    IEnumerator GoToSelectedArea(string nextSceneName)
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_SelectArea");
        // Set before the fade, so no input or second transition can start while waiting.
        isChangingScene = true;

        sceneTransitionManager.PerformFadeIn();
        // Stores the area name for the next map load, where Start matches it to reselect this
        // area.
        GameplayManager.instance.SetChosenArea(areas[currentIndex].areaName, currentIndex);

        // Polls once per frame until the fade has finished, then replaces the whole scene.
        while(sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }
        SceneManager.LoadScene(nextSceneName, LoadSceneMode.Single);
    }

    private void CheckIfLastAreaSelectedWasFullyCompleted()
    {
        bool allStagesCompleted = true;

        // Any stage with no saved entry (-1) or a saved state other than Completed ends the check.
        // If the area has zero stages, the loop never runs and the achievement is granted.
        for(int i = 0; i < GameplayManager.instance.GetChosenAreaStageAmount(); i++)
        {
            int savedStageState = SaveStateManager.instance.LoadStageState(GameplayManager.instance.GetChosenAreaIndex(), i);

            if(savedStageState == -1)
            {
                allStagesCompleted = false;
                break;
            }
            else
            {
               if(savedStageState != (int)StageState.Completed)
                {
                    allStagesCompleted = false;
                    break;
                }
            }
        }
        
        if(allStagesCompleted)
        {
            SteamStatsManager.instance.EarnAllAreaStagesWinAchievement(GameplayManager.instance.GetChosenArea());
        }
    }

    private void CheckAreasUnlockStatus()
    {
        // If area 1's saved stage 7 is Completed while area 2 is still Hinted or unsaved, area 1's
        // completion is replayed with exit 0 to reveal it.
        if(SaveStateManager.instance.LoadStageState(1, 7) == (int)StageState.Completed)
        {
            if(SaveStateManager.instance.LoadAreaState(2) == (int)StageState.Hinted || SaveStateManager.instance.LoadAreaState(2) == -1)
            {
                GameplayManager.instance.completedStageExitIndex = 0;
                areas[1].CompleteArea();
            }
        }

        // In the same way, a Completed stage 9 of area 1 reveals area 1's first secret area if
        // area 3 is still Secret or unsaved.
        if(SaveStateManager.instance.LoadStageState(1, 9) == (int)StageState.Completed)
        {
            if(SaveStateManager.instance.LoadAreaState(3) == (int)StageState.Secret || SaveStateManager.instance.LoadAreaState(3) == -1)
            {
                GameplayManager.instance.secretAreaIndexToOpen = 0;
                areas[1].RevealSecretArea();
            }
        }

        // The secret-area achievement is re-reported whenever area 3 is saved as Revealed.
        if(SaveStateManager.instance.LoadAreaState(3) == (int)StageState.Revealed)
        {
            SteamStatsManager.instance.EarnSecretAreaUnlockAchievement("Beach");
        }
    }

    IEnumerator GoBackToTitleScreen()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_Return");
        isChangingScene = true;

        sceneTransitionManager.PerformFadeIn();

        while(sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        // The destination depends on GameplayManager's localization mode.
        if(GameplayManager.instance.IsLocalizationModeActive())
        {
            SceneManager.LoadScene("LocalizationQA", LoadSceneMode.Single);
        }
        else
        {
            SceneManager.LoadScene("StartingScreen", LoadSceneMode.Single);
        }
    }

    IEnumerator GoBackToVillage()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_SelectStage");
        isChangingScene = true;

        sceneTransitionManager.PerformFadeIn();

        while(sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        SceneManager.LoadScene("Village", LoadSceneMode.Single);
    }

    IEnumerator RevealNextAreaRoutine()
    {
        // Input is locked before waiting, and only FinishedRevealingNewArea releases it again.
        isChangingScene = true;

        while(sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        // Realtime seconds, so the pause still elapses when the time scale is zero.
        yield return new WaitForSecondsRealtime(0.8f);
        areas[currentIndex].CompleteArea();
        GameplayManager.instance.hasCompletedArea = false;
    }

    IEnumerator RevealSecretAreaRoutine()
    {
        isChangingScene = true;

        while(sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        yield return new WaitForSecondsRealtime(0.8f);
        // Uses the secretAreaIndexToOpen already set in GameplayManager.
        areas[currentIndex].RevealSecretArea();
        GameplayManager.instance.hasCompletedArea = false;
    }
}
