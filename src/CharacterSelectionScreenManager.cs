/*
 * Drives the character-select screen, where the player previews and commits an unlocked character,
 * changes difficulty, opens a tutorial or village-systems overlay, and then fades out to a stage
 * or back to area selection. Input callbacks route by state: with the tutorial open they go to
 * tutorialMenuManager, with the village menu open to villageSystemsMenu, and otherwise to
 * character, difficulty and scene actions. ShowCharacter only previews portrait, name and
 * description, while SelectCharacter commits the choice to GameplayManager and moves the selector.
 * Once a scene change starts, isChangingScene stays true and several handlers return early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using TMPro;

public class CharacterSelectionScreenManager : MonoBehaviour
{
    /// <summary>
    /// Button order defines the character index used throughout; characterDescriptions must follow
    /// it, entry i describing button i, because descriptions are activated by that same index.
    /// </summary>
    public List<CharacterSelectButton> characterButtons = new List<CharacterSelectButton>();
    public List<GameObject> characterDescriptions = new List<GameObject>();

    public Image characterPortrait;
    public Animator portraitAnimator;
    public TextMeshProUGUI characterName;

    public GameObject selector;

    public PlayerInput playerInput;
    public UIButtonManager buttonManager;
    public CrosshairUI crosshairCursor;
    public string currentControlScheme;
    /// <summary>
    /// True until the first UpdateControlScheme call, which is dropped so the scheme Start restores
    /// from the previous screen stays in place.
    /// </summary>
    private bool ignoreFirstUpdateControlScheme = true;

    public SoundEffectsManager soundEffectsManager;

    public TutorialMenuManager tutorialMenuManager;
    public VillageSystemsMenu villageSystemsMenu;
    public GameObject villageSystemsMenuButton;

    public DifficultySettingUI difficultySettingUI;

    public ScrollRect scrollRect;
    public RectTransform contentPanel;
    public bool isLocalizationMode;

    /// <summary>
    /// Latches so a stick pushed past half deflection triggers one move, then nothing more until it
    /// returns inside the -0.5 to 0.5 band.
    /// </summary>
    private bool alreadyMovedHorizontal = false;
    private bool alreadyMovedVertical = false;
    private bool alreadyScrolledHorizontal = false;

    public SceneTransitionManager sceneTransitionManager;
    private bool isChangingScene = false;

    /// <summary>
    /// Index currently on screen; it can differ from currentIndex, the committed choice, while a
    /// character is only being previewed.
    /// </summary>
    [SerializeField]
    private int characterBeingShown = 0;
    private int currentIndex = 0;
    private bool isTutorialOpen = false;
    private bool isVillageSystemsMenuOpen = false;
    private bool isAnyVillageSystemUnlocked = false;

    void Start()
    {
        // ShowCharacter returns at once if the saved index equals characterBeingShown (0 unless
        // set in the inspector), so the portrait is only swapped for other indexes;
        // SelectCharacter commits the saved index regardless.
        ShowCharacter(GameplayManager.instance.GetPreviouslySelectedCharacterIndex());
        SelectCharacter(GameplayManager.instance.GetPreviouslySelectedCharacterIndex());
        soundEffectsManager.PlaySound(characterButtons[currentIndex].characterSoundRefPath);
        buttonManager.AdaptUIForControlScheme(GameplayManager.instance.lastScreenControlScheme);

        crosshairCursor.AdaptForControlScheme(GameplayManager.instance.lastScreenControlScheme);

        GameplayManager.instance.hasCompletedStage = false;
        GameplayManager.instance.hasCompletedArea = false;

        // With neither food nor blessing unlocked the village button is hidden and
        // isAnyVillageSystemUnlocked stays false, which keeps OnOpenVillageSystemsMenu from
        // opening the menu.
        if(!SaveStateManager.instance.IsFoodSystemUnlocked() && !SaveStateManager.instance.IsBlessingSystemUnlocked())
        {
            villageSystemsMenuButton.SetActive(false);
        }
        else
        {
            villageSystemsMenu.InitializeMenu();
            isAnyVillageSystemUnlocked = true;
        }

        difficultySettingUI.SetInitialValue();

        if(!GameplayManager.instance.IsLocalizationModeActive())
        {
            SteamStatsManager.instance.EarnUnlockedCharacterAmountAchievement();
        }
    }

    /// <summary>
    /// Previews a character without committing it: portrait at the sprite's native size, name,
    /// sound, the Show animation restarted from time 0, and only description characterIndex left
    /// active. Showing the same index twice returns early, so sound and animation do not replay.
    /// </summary>
    public void ShowCharacter(int characterIndex)
    {
        if (characterBeingShown == characterIndex)
        {
            return;
        }

        characterBeingShown = characterIndex;

        characterPortrait.sprite = characterButtons[characterIndex].characterPortrait;
        characterPortrait.SetNativeSize();
        characterName.text = characterButtons[characterIndex].localizedCharacterName.GetLocalizedString();

        soundEffectsManager.PlaySound(characterButtons[characterIndex].characterSoundRefPath);

        portraitAnimator.Play("Show", 0, 0f);

        for(int i = 0; i < characterDescriptions.Count; i++)
        {
            if (i == characterIndex)
            {
                characterDescriptions[i].SetActive(true);
            }
            else
            {
                characterDescriptions[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Puts the preview back on the committed character currentIndex, doing the same work as
    /// ShowCharacter except playing the sound.
    /// </summary>
    public void ReturnToSelectedCharacter()
    {
        if (characterBeingShown == currentIndex)
        {
            return;
        }

        characterBeingShown = currentIndex;

        characterPortrait.sprite = characterButtons[currentIndex].characterPortrait;
        characterPortrait.SetNativeSize();
        characterName.text = characterButtons[currentIndex].localizedCharacterName.GetLocalizedString();

        portraitAnimator.Play("Show", 0, 0f);

        for (int i = 0; i < characterDescriptions.Count; i++)
        {
            if (i == currentIndex)
            {
                characterDescriptions[i].SetActive(true);
            }
            else
            {
                characterDescriptions[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Commits index: stores its class and index in GameplayManager, moves the selector onto that
    /// button, and plays the chosen animation on it while clearing selection on all others. It
    /// neither checks isLocked nor changes characterBeingShown, so the callers here pair it with
    /// ShowCharacter.
    /// </summary>
    public void SelectCharacter(int index)
    {
        currentIndex = index;

        GameplayManager.instance.SetChosenClass(characterButtons[currentIndex].characterClass);
        GameplayManager.instance.SaveLastSelectedCharacter(currentIndex);

        characterName.text = characterButtons[currentIndex].localizedCharacterName.GetLocalizedString();

        // Reparenting keeps the selector's world position, so its local position is reset to sit
        // on the button's pivot.
        selector.transform.parent = characterButtons[currentIndex].transform;
        selector.transform.localPosition = Vector3.zero;

        for (int i = 0; i < characterButtons.Count; i++)
        {
            if (i != index)
            {
                characterButtons[i].RemoveSelection();
            }
            else
            {
                characterButtons[i].PlayChosenAnimation();
            }
        }
    }

    public void OnOpenTutorial(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        // Acts only on the performed phase and only when neither overlay is open, so a repeated
        // press does not reopen the tutorial.
        if(!isTutorialOpen && !isVillageSystemsMenuOpen && context.performed)
        {
            OpenTutorialMenu();
        }
    }

    public void OnOpenVillageSystemsMenu(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        if(isAnyVillageSystemUnlocked && !isTutorialOpen && !isVillageSystemsMenuOpen && context.performed)
        {
            OpenVillageSystemsMenu();
        }
    }

    public void OpenTutorialMenu()
    {
        // While the tutorial menu reports a change in progress the call is dropped and
        // isTutorialOpen keeps its old value, so the flag stays in step with the menu.
        if(tutorialMenuManager.IsChangingScene())
        {
            return;
        }

        isTutorialOpen = true;
        tutorialMenuManager.ShowMenu();
    }

    public void OpenVillageSystemsMenu()
    {
        if(villageSystemsMenu.IsChangingScene())
        {
            return;
        }

        isVillageSystemsMenuOpen = true;
        villageSystemsMenu.ShowMenu();
    }

    public void CloseTutorialMenu()
    {
        if(tutorialMenuManager.IsChangingScene())
        {
            return;
        }

        isTutorialOpen = false;
        tutorialMenuManager.HideMenu();
    }

    public void CloseVilageSystemsMenu()
    {
        if (villageSystemsMenu.IsChangingScene())
        {
            return;
        }

        // Every submenu is closed before the hide starts.
        villageSystemsMenu.UpdateSystems();

        isVillageSystemsMenuOpen = false;
        villageSystemsMenu.HideMenu();
    }

    /// <summary>
    /// Turns stick deflection into discrete moves per axis. Example on x: 0.7 moves right once and
    /// latches; 0.9 does nothing; 0.3 clears the latch; -0.6 then moves left once. Each axis has
    /// its own latch, so a diagonal can move both ways in one call.
    /// </summary>
    public void OnNavigateUI(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        Vector2 stickInput = context.ReadValue<Vector2>();

        if (!alreadyMovedHorizontal)
        {
            if (stickInput.x >= 0.5f)
            {
                MoveSelectorRight();
                alreadyMovedHorizontal = true;
            } 
            else if (stickInput.x <= -0.5f)
            {
                MoveSelectorLeft();
                alreadyMovedHorizontal = true;
            }
        }
        else
        {
            if (stickInput.x < 0.5f && stickInput.x > -0.5f)
            {
                alreadyMovedHorizontal = false;
            }
        }

        if (!alreadyMovedVertical)
        {
            if (stickInput.y >= 0.5f)
            {
                MoveSelectorUp();
                alreadyMovedVertical = true;
            }
            else if(stickInput.y <= -0.5f)
            {
                MoveSelectorDown();
                alreadyMovedVertical = true;
            }
        }
        else
        {
            if (stickInput.y < 0.5f && stickInput.y > -0.5f)
            {
                alreadyMovedVertical = false;
            }
        }
    }

    /// <summary>
    /// With an overlay open the move is forwarded to it. Otherwise it scans left for the nearest
    /// unlocked button: from 3, with 2 locked and 1 unlocked, it shows and selects 1. If none
    /// exists the selection stays and index keeps 0, so the view snaps to slot 0.
    /// </summary>
    public void MoveSelectorLeft()
    {
        if(isTutorialOpen)
        {
            tutorialMenuManager.MoveCursorLeft();
            return;
        }
        else if(isVillageSystemsMenuOpen)
        {
            villageSystemsMenu.MoveCursorLeft();
            return;
        }

        int index = 0;

        for(int i = currentIndex - 1; i >= 0; i--)
        {
            if (!characterButtons[i].isLocked)
            {
                ShowCharacter(i);
                SelectCharacter(i);
                index = i;
                break;
            }
        }

        SnapScrollViewToSlot(characterButtons[index].transform as RectTransform);
    }

    public void MoveSelectorRight()
    {
        if (isTutorialOpen)
        {
            tutorialMenuManager.MoveCursorRight();
            return;
        }
        else if (isVillageSystemsMenuOpen)
        {
            villageSystemsMenu.MoveCursorRight();
            return;
        }


        int index = 0;

        // Scans right from currentIndex, skipping locked buttons, and previews and commits the
        // first unlocked one found.
        for (int i = currentIndex + 1; i < characterButtons.Count; i++)
        {
            if (!characterButtons[i].isLocked)
            {
                ShowCharacter(i);
                SelectCharacter(i);
                index = i;
                break;
            }
        }

        SnapScrollViewToSlot(characterButtons[index].transform as RectTransform);
    }

    /// <summary>
    /// Vertical moves only matter inside an overlay; on the character row they do nothing.
    /// </summary>
    public void MoveSelectorUp()
    {
        if (isTutorialOpen)
        {
            tutorialMenuManager.MoveCursorUp();
            return;
        }
        else if (isVillageSystemsMenuOpen)
        {
            villageSystemsMenu.MoveCursorUp();
            return;
        }
    }

    public void MoveSelectorDown()
    {
        if (isTutorialOpen)
        {
            tutorialMenuManager.MoveCursorDown();
            return;
        }
        else if (isVillageSystemsMenuOpen)
        {
            villageSystemsMenu.MoveCursorDown();
            return;
        }
    }

    /// <summary>
    /// With the tutorial open this moves its cursor, with the village menu open it turns the
    /// submenu page, and otherwise it calls ChangeDifficultyLeft; OnTurnPageRight mirrors this.
    /// </summary>
    public void OnTurnPageLeft(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            if (isTutorialOpen)
            {
                tutorialMenuManager.MoveCursorLeft();
            }
            else if (isVillageSystemsMenuOpen)
            {
                villageSystemsMenu.OnTurnPageLeft(context);
            }
            else
            {
                difficultySettingUI.ChangeDifficultyLeft();
            }
        }
    }

    public void OnTurnPageRight(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            if (isTutorialOpen)
            {
                tutorialMenuManager.MoveCursorRight();
            }
            else if (isVillageSystemsMenuOpen)
            {
                villageSystemsMenu.OnTurnPageRight(context);
            }
            else
            {
                difficultySettingUI.ChangeDifficultyRight();
            }
        }
    }

    /// <summary>
    /// Same half-deflection latch as OnNavigateUI, on x only, turning tutorial category pages. The
    /// latch is set even with no tutorial open, so the stick must return toward center before a
    /// later push counts.
    /// </summary>
    public void OnScrollUI(InputAction.CallbackContext context)
    {
        Vector2 stickInput = context.ReadValue<Vector2>();

        if (!alreadyScrolledHorizontal)
        {
            if (stickInput.x >= 0.5f)
            {
                if (isTutorialOpen)
                {
                    tutorialMenuManager.OnCategoryTurnPageRight();
                }
                alreadyScrolledHorizontal = true;
            }
            else if (stickInput.x <= -0.5f)
            {
                if (isTutorialOpen)
                {
                    tutorialMenuManager.OnCategoryTurnPageLeft();
                }
                alreadyScrolledHorizontal = true;
            }
        }
        else
        {
            if (stickInput.x < 0.5f && stickInput.x > -0.5f)
            {
                alreadyScrolledHorizontal = false;
            }
        }
    }

    /// <summary>
    /// Triggers only reach the village menu, and never while the tutorial is open.
    /// </summary>
    public void OnLeftTriggerPressed(InputAction.CallbackContext context)
    {
        if(context.performed && !isTutorialOpen)
        {
            if(isVillageSystemsMenuOpen)
            {
                villageSystemsMenu.OnLeftTriggerPressed(context);
            }
        }
    }

    public void OnRightTriggerPressed(InputAction.CallbackContext context)
    {
        if (context.performed && !isTutorialOpen)
        {
            if (isVillageSystemsMenuOpen)
            {
                villageSystemsMenu.OnRightTriggerPressed(context);
            }
        }
    }

    /// <summary>
    /// Confirm submits inside the village menu, does nothing with the tutorial open, and otherwise
    /// starts the fight.
    /// </summary>
    public void OnSelectUI(InputAction.CallbackContext context)
    {

        if (isChangingScene)
        {
            return;
        }

        if (context.performed)
        {
            if (isVillageSystemsMenuOpen)
            {
                villageSystemsMenu.OnSubmit(context);
            }
            else if(!isTutorialOpen && !isVillageSystemsMenuOpen)
            {
                StartFight();
            }
        }
    }

    /// <summary>
    /// Cancel goes to the village menu when open, whose own cancel may close it back through
    /// CloseVilageSystemsMenu; otherwise GoBack closes the tutorial or leaves the screen.
    /// </summary>
    public void OnGoBack(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        if (context.performed)
        {
            if (isVillageSystemsMenuOpen)
            {
                villageSystemsMenu.OnCancel(context);
            }
            else
            {
                GoBack();
            }
        }
    }

    /// <summary>
    /// Later calls store the scheme in GameplayManager so the next screen's Start can restore it.
    /// Only the exact string "Gamepad" turns the village out-of-context overlays on; any other
    /// scheme turns them off.
    /// </summary>
    public void UpdateControlScheme()
    {
        if (ignoreFirstUpdateControlScheme)
        {
            ignoreFirstUpdateControlScheme = false;
            return;
        }

        currentControlScheme = playerInput.currentControlScheme;
        GameplayManager.instance.lastScreenControlScheme = currentControlScheme;
        buttonManager.AdaptUIForControlScheme(currentControlScheme);
        crosshairCursor.AdaptForControlScheme(currentControlScheme);

        if (currentControlScheme == "Gamepad")
        {
            villageSystemsMenu.ToggleOutOfContextMenus(true);
        }
        else
        {
            villageSystemsMenu.ToggleOutOfContextMenus(false);
        }
    }

    public bool IsChangingScene()
    {
        return isChangingScene;
    }

    public void StartFight()
    {
        // StartCoroutine runs GoToSelectedArea up to its first yield at once, so isChangingScene
        // is already true when this returns and a second press cannot start another transition.
        if (!isChangingScene)
        {
            StartCoroutine(GoToSelectedArea());
        }
    }

    /// <summary>
    /// Back closes the tutorial first, then the village menu, and only with both closed leaves the
    /// screen.
    /// </summary>
    public void GoBack()
    {
        if (!isChangingScene)
        {
            if (isTutorialOpen)
            {
                CloseTutorialMenu();
                return;
            }

            if (isVillageSystemsMenuOpen)
            {
                CloseVilageSystemsMenu();
                return;
            }

            StartCoroutine(GoBackToStageSelect());
        }
    }

    /// <summary>
    /// Blocks input through isChangingScene, starts the fade and polls once per frame until
    /// sceneTransitionManager stops transitioning, then loads the chosen area's scene, or a fixed
    /// scene in localization mode.
    /// </summary>
    IEnumerator GoBackToStageSelect()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_Return");

        isChangingScene = true;
        sceneTransitionManager.PerformFadeIn();
        MenuMusicManager.instance.StopMimicEvent();

        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        if (isLocalizationMode)
        {
            SceneManager.LoadScene("AreaSelectionLocalization");
        }
        else
        {
            SceneManager.LoadScene(GameplayManager.instance.GetChosenArea());
        }
    }

    /// <summary>
    /// Stops the menu music before the fade; after it, clears hasCompletedStage and the village
    /// event right before loading the chosen stage, or a fixed scene in localization mode.
    /// </summary>
    IEnumerator GoToSelectedArea()
    {
        MenuMusicManager.instance.StopMenuMusic();
        MenuMusicManager.instance.StopMimicEvent();

        soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_Fight");
        
        isChangingScene = true;
        sceneTransitionManager.PerformFadeIn();

        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        GameplayManager.instance.hasCompletedStage = false;

        GameplayManager.instance.ResetVillageEvent();

        if(isLocalizationMode)
        {
            SceneManager.LoadScene("CharacterLocalizationQASkills");
        }
        else
        {
            SceneManager.LoadScene(GameplayManager.instance.GetChosenStage());
        }
    }

    /// <summary>
    /// ForceUpdateCanvases makes layout positions current before both points are moved into the
    /// scroll view's local space.
    /// </summary>
    public void SnapScrollViewToSlot(RectTransform target)
    {
        Canvas.ForceUpdateCanvases();
        Vector2 contentLocalPos = (Vector2)scrollRect.transform.InverseTransformPoint(contentPanel.position);
        Vector2 targetLocalPos = (Vector2)scrollRect.transform.InverseTransformPoint(target.position);


        RectTransform spinningArrow = scrollRect.transform as RectTransform;

        float arrowWidth = 128;

        // The slot counts as out of view if its x minus 128 is left of xMin or its x is right of
        // xMax; content then moves by their gap, e.g. content at -200 and target at 600 past an
        // xMax of 500 gives anchored x -800.
        if(targetLocalPos.x - arrowWidth < spinningArrow.rect.xMin || targetLocalPos.x > spinningArrow.rect.xMax)
        {
            float xDifference = contentLocalPos.x - targetLocalPos.x;
            contentPanel.anchoredPosition = new Vector2(xDifference,
                contentPanel.anchoredPosition.y);
        }
    }
}
