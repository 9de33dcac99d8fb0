/*
 * Runs a paged menu of save checkpoints. Each of 11 list slots shows the saveThresholdName of one
 * entry in categoryManagers, and moving the cursor shows that entry's object and records its
 * progressType. A page turn refills the slots and clamps the cursor to the checkpoints that exist
 * on the new page. A confirmation panel reuses currentIndex and SetSelectedOption, and
 * isConfirmationPanelActive tells every input handler which list the cursor is in. Confirming
 * writes a fixed preset of unlocks, stage and area states, building levels and materials to
 * SaveStateManager.instance for the recorded progress type, then saves to file and shows a
 * notification.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Uses options, selector, currentIndex, selectedByGamepad, isChangingScene and soundEffectsManager
/// from MenuUIOptionManager without declaring them. ShowMenu and HideMenu set isChangingScene, and
/// TransitionFinished clears it; while it is set, the page-turn and cancel handlers below return at
/// once.
/// </summary>
public class RestoreSaveScreenManager : MenuUIOptionManager
{
    /// <summary>
    /// Plays the states named "Show" and "Hide" in ShowMenu and HideMenu.
    /// </summary>
    public Animator animator;
    /// <summary>
    /// Every checkpoint, in display order. Slot i on page p maps to index i + p * amountPerPage, so
    /// slot 3 on page 1 is checkpoint 14.
    /// </summary>
    public List<RestoreSaveCategoryManager> categoryManagers = new List<RestoreSaveCategoryManager>();
    /// <summary>
    /// Shown by ShowConfirmationPanel and hidden by HideConfirmationPanel. While it is open, the
    /// cursor moves through confirmationOptions instead of the page slots.
    /// </summary>
    public GameObject confirmationPanel;
    /// <summary>
    /// Moved onto the highlighted confirmation option, using both its x and y, by
    /// SetSelectedOption.
    /// </summary>
    public GameObject confirmationSelector;
    /// <summary>
    /// OnSubmit reads index 0 as confirm and index 1 as close. The up and down wraps cover the
    /// whole list, so any further entry can be reached but does nothing on submit.
    /// </summary>
    public List<UIOption> confirmationOptions = new List<UIOption>();
    /// <summary>
    /// Shows the message that ConfirmSelection posts after the save is written to file.
    /// </summary>
    public NotificationPanel notificationPanel;
    /// <summary>
    /// Shows the page as one-based over the total, for example "2/3" on the second of three pages.
    /// </summary>
    public TextMeshProUGUI pageNumberText;
    /// <summary>
    /// Both buttons are switched on in InitializeMenu, even when there is only one page and the
    /// page-turn methods return early.
    /// </summary>
    public GameObject turnPageRightButton, turnPageLeftButton;
    /// <summary>
    /// Slots per page. It is also the divisor in pageAmount, the stride in every slot-to-checkpoint
    /// mapping, and the modulus that HideConfirmationPanel uses to turn a checkpoint index back
    /// into a slot.
    /// </summary>
    private int amountPerPage = 11;
    /// <summary>
    /// Zero-based page index, kept within 0 to pageAmount - 1 by the clamps in ShowNextPage and
    /// ShowPreviousPage.
    /// </summary>
    private int currentPage;
    /// <summary>
    /// Stays 0 until InitializeMenu runs. With 0 or 1, both page-turn methods return before doing
    /// anything.
    /// </summary>
    private int pageAmount = 0;
    /// <summary>
    /// Tells TransitionFinished that the animation just ended was the hide animation, so the menu
    /// object should be switched off.
    /// </summary>
    private bool isHiding = false;
    /// <summary>
    /// Absolute index into categoryManagers, not a slot number, of the checkpoint whose object is
    /// shown. It starts at 0, so the first SelectCategory hides entry 0 before showing the chosen
    /// one.
    /// </summary>
    private int selectedCategoryIndex = 0;
    private int confirmationPanelIndex;
    /// <summary>
    /// Chooses which list SetSelectedOption and the cursor handlers act on. It also stops page
    /// turns and the swap handler while the panel is open.
    /// </summary>
    private bool isConfirmationPanelActive;

    /// <summary>
    /// Set by InitializeMenu, so the slots are filled only on the first ShowMenu. Later shows keep
    /// the page that was open when the menu was hidden.
    /// </summary>
    private bool isInitialized = false;
    /// <summary>
    /// Holds the enum's default until SelectCategory lands on a slot that has a checkpoint.
    /// ConfirmSelection switches on this value rather than on the cursor position.
    /// </summary>
    private ProgressType selectedProgressType;

    /// <summary>
    /// Sets up page 0: it computes the page count, resets the page label and fills every slot with
    /// the first checkpoints.
    /// </summary>
    void InitializeMenu()
    {
        // Integer ceiling of count / 11. With 25 checkpoints, (25 + 10) / 11 = 3; with 22 it is 32
        // / 11 = 2; with 11 it is 1, which turns off page turning.
        pageAmount = (categoryManagers.Count + amountPerPage - 1) / amountPerPage;
        currentPage = 0;
        turnPageLeftButton.SetActive(true);
        turnPageRightButton.SetActive(true);
        pageNumberText.text = (currentPage + 1) + "/" + pageAmount;
        // The loop reads options and categoryManagers at indices 0 to 10, so both lists must hold
        // at least 11 entries when the menu is first shown.
        for (int i = 0; i < amountPerPage; i++)
        {
            options[i].optionText.text = categoryManagers[i].saveThresholdName;
            // Clears any deactivation on the slots, so every slot on page 0 can take the cursor.
            options[i].isDeactivated = false;
        }
        isInitialized = true;
    }

    public void ShowMenu()
    {
        // Initialization runs before the object is switched on, so the slot texts are already
        // filled when the menu first appears.
        if (!isInitialized)
        {
            InitializeMenu();
        }
        // The object is switched on before Play is called, because an Animator on an inactive
        // GameObject does not run.
        gameObject.SetActive(true);
        // Blocks the guarded page-turn and cancel handlers until the show animation ends and
        // TransitionFinished clears the flag.
        isChangingScene = true;
        animator.Play("Show");
    }

    /// <summary>
    /// Leaves the object active so the hide animation can play. The object is switched off later,
    /// in TransitionFinished.
    /// </summary>
    public void HideMenu()
    {
        isChangingScene = true;
        // Set together with isChangingScene, so the end of this animation, unlike the end of a
        // show, switches the menu off.
        isHiding = true;
        animator.Play("Hide");
    }


    /// <summary>
    /// Ends either transition. It always lets input through again, and it switches the object off
    /// only after a hide, clearing isHiding so the next show's end leaves the menu visible.
    /// </summary>
    public void TransitionFinished()
    {
        isChangingScene = false;
        if (isHiding)
        {
            isHiding = false;
            gameObject.SetActive(false);
        }
    }

    public override void MoveCursorUp()
    {
        // In the panel, the cursor wraps from option 0 to the last option. The early return skips
        // the hover sound and SelectCategory, so the shown checkpoint stays the one being
        // confirmed.
        if (isConfirmationPanelActive)
        {
            if (currentIndex - 1 < 0)
            {
                SetSelectedOption(confirmationOptions.Count - 1);
            }
            else
            {
                SetSelectedOption(currentIndex - 1);
            }
            return;
        }
        // Wrapping goes to the last slot that holds a checkpoint on this page.
        if (currentIndex - 1 < 0)
        {
            // With 25 checkpoints on page 2, Min(11, 25 - 22) - 1 = 2, the last filled slot. On
            // page 0, Min(11, 25) - 1 = 10.
            SetSelectedOption(Mathf.Min(options.Count, categoryManagers.Count - currentPage * amountPerPage) - 1);
        }
        else
        {
            SetSelectedOption(currentIndex - 1);
        }
        selectedByGamepad = true;
        // The list path plays its own up sound here; the panel path relies on SetSelectedOption
        // for any sound.
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
        // Runs after SetSelectedOption, so it reads the new slot in currentIndex and shows the
        // matching checkpoint.
        SelectCategory(currentIndex);
    }

    public override void MoveCursorDown()
    {
        // In the panel, moving down from the last option wraps to option 0. The early return
        // leaves the shown checkpoint and selectedProgressType unchanged.
        if (isConfirmationPanelActive)
        {
            if (currentIndex + 1 >= confirmationOptions.Count)
            {
                SetSelectedOption(0);
            }
            else
            {
                SetSelectedOption(currentIndex + 1);
            }
            return;
        }
        // The wrap uses the slot count, so it can stop on blank slots of the last page.
        if (currentIndex + 1 >= options.Count)
        {
            SetSelectedOption(0);
        }
        else
        {
            SetSelectedOption(currentIndex + 1);
        }
        selectedByGamepad = true;
        // Same order as MoveCursorUp: move the highlight, play the down sound, then show the
        // checkpoint for the new slot.
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
        SelectCategory(currentIndex);
    }

    /// <summary>
    /// Horizontal cursor input has an empty body on this screen. Page turns arrive through
    /// ScrollLeft, ScrollRight and the category handlers instead.
    /// </summary>
    public override void MoveCursorLeft()
    {
    }

    public override void MoveCursorRight()
    {
    }

    /// <summary>
    /// Scroll input turns pages by going through MoveCategoryCursorRight to ShowNextPage.
    /// </summary>
    public override void ScrollRight()
    {
        MoveCategoryCursorRight();
    }

    /// <summary>
    /// Mirrors ScrollRight: it goes through MoveCategoryCursorLeft to ShowPreviousPage.
    /// </summary>
    public override void ScrollLeft()
    {
        MoveCategoryCursorLeft();
    }

    public override void MoveCategoryCursorLeft()
    {
        ShowPreviousPage();
    }

    public override void MoveCategoryCursorRight()
    {
        ShowNextPage();
    }

    /// <summary>
    /// Returns during show or hide animations and while the panel is open. Only the performed phase
    /// is passed on, so the started and canceled callbacks of the same press do nothing.
    /// </summary>
    public void OnTurnPageLeft(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }
        if (isConfirmationPanelActive)
        {
            return;
        }
        if (context.performed)
        {
            MoveCursorLeft();
        }
    }

    /// <summary>
    /// Has the same guards as the input-action handlers but takes no context, so each call turns
    /// exactly one page.
    /// </summary>
    public void OnCategoryTurnPageRight()
    {
        if (isChangingScene)
        {
            return;
        }
        if (isConfirmationPanelActive)
        {
            return;
        }
        ShowNextPage();
    }

    /// <summary>
    /// Left counterpart of OnCategoryTurnPageRight, with the same two guards before
    /// ShowPreviousPage.
    /// </summary>
    public void OnCategoryTurnPageLeft()
    {
        if (isChangingScene)
        {
            return;
        }
        if (isConfirmationPanelActive)
        {
            return;
        }
        ShowPreviousPage();
    }

    /// <summary>
    /// Right counterpart of OnTurnPageLeft, with the same guards and the same performed-only check
    /// before MoveCursorRight.
    /// </summary>
    public void OnTurnPageRight(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }
        if (isConfirmationPanelActive)
        {
            return;
        }
        if (context.performed)
        {
            MoveCursorRight();
        }
    }

    public override void OnSubmit(InputAction.CallbackContext context)
    {
        // Inside the panel, option 0 runs ConfirmSelection, which closes the panel itself, and
        // option 1 closes it without writing anything. Outside the panel, the base class handles
        // submit.
        if (isConfirmationPanelActive)
        {
            if (currentIndex == 0)
            {
                ConfirmSelection();
            }
            else
            {
                if (currentIndex == 1)
                {
                    HideConfirmationPanel();
                }
            }
        }
        else
        {
            base.OnSubmit(context);
        }

    }

    /// <summary>
    /// Opens the confirmation panel for whichever checkpoint SelectCategory last recorded, not
    /// necessarily the slot under the cursor when that slot is blank.
    /// </summary>
    public void OnSwapMenu(InputAction.CallbackContext context)
    {
        // Ignored while the panel is already open, so a second press does not reset the
        // confirmation cursor to option 0.
        if (isConfirmationPanelActive)
        {
            return;
        }
        if (context.performed)
        {
            ShowConfirmationPanel();
        }
    }

    public override void OnCancel(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }
        if (context.performed)
        {
            // Cancel goes back one level: it closes the panel if it is open; otherwise it plays
            // the return sound and quits.
            if (isConfirmationPanelActive)
            {
                HideConfirmationPanel();
            }
            else
            {
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");
                CloseGame();
            }
        }
    }

    public void CloseGame()
    {
        // Application.Quit has no effect when run inside the Unity Editor.
        Application.Quit();
    }

    /// <summary>
    /// Selecting the index that is already current returns early. This is why ShowConfirmationPanel
    /// sets currentIndex to -1 first, and why HideConfirmationPanel makes no visual update when the
    /// slot equals currentIndex.
    /// </summary>
    public override void SetSelectedOption(int index)
    {
        if (currentIndex == index)
        {
            return;
        }
        // With ShowConfirmationPanel's -1, currentIndex is moved to 0 before it is used as an
        // index, so the ToggleSelection(false) below always reads a valid entry.
        if (currentIndex == -1)
        {
            currentIndex = 0;
        }
        // The hover sound plays only when the flag is clear; a set flag is cleared here, so it
        // silences exactly one call.
        if (!selectedByGamepad)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
        }
        else
        {
            selectedByGamepad = false;
        }
        // The panel and the list keep separate highlights and selectors, but both use
        // currentIndex, so this flag decides which list the index refers to.
        if (isConfirmationPanelActive)
        {
            confirmationOptions[currentIndex].ToggleSelection(false);
            currentIndex = index;
            // The confirmation selector takes both the x and the y of the option, while z is
            // forced to 0.
            confirmationSelector.transform.position = new Vector3(confirmationOptions[currentIndex].transform.position.x, confirmationOptions[currentIndex].transform.position.y, 0);
        }
        else
        {
            options[currentIndex].ToggleSelection(false);
            currentIndex = index;
            options[currentIndex].ToggleSelection(true);
            // The list selector keeps its own x and takes only the slot's y, so it slides
            // vertically along the column of slots.
            selector.transform.position = new Vector3(selector.transform.position.x, options[currentIndex].transform.position.y, 0);
        }
    }

    /// <summary>
    /// Walks every slot of the current page and switches off each checkpoint object mapped to a
    /// slot, except the one under index. The previously shown checkpoint, which may be on another
    /// page, is switched off first.
    /// </summary>
    public void SelectCategory(int index)
    {
        for (int i = 0; i < options.Count; i++)
        {
            if (i == index)
            {
                categoryManagers[selectedCategoryIndex].gameObject.SetActive(false);
                // A slot past the end of the list, such as slot 5 on page 2 of 25 checkpoints (5 +
                // 22 = 27 ≥ 25), shows nothing. In that case selectedCategoryIndex and
                // selectedProgressType keep their earlier values.
                if (i + (currentPage * amountPerPage) < categoryManagers.Count)
                {
                    categoryManagers[i + (currentPage * amountPerPage)].gameObject.SetActive(true);
                    selectedCategoryIndex = i + (currentPage * amountPerPage);
                    // This is the only place that sets the progress type which ConfirmSelection
                    // later acts on.
                    selectedProgressType = categoryManagers[selectedCategoryIndex].progressType;
                }
            }
            else
            {
                // Blank slots on the last page map past the end of the list and are skipped, so no
                // index outside categoryManagers is read.
                if (i + (currentPage * amountPerPage) < categoryManagers.Count)
                {
                    categoryManagers[i + (currentPage * amountPerPage)].gameObject.SetActive(false);
                }
            }
        }
    }

    void ShowNextPage()
    {
        // With zero or one page, nothing happens: no sound, no redraw and no cursor change.
        if (pageAmount <= 1)
        {
            return;
        }
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
        // Saved so the cursor update below can tell a real page change from a press on the last
        // page that gets clamped back.
        int previousPage = currentPage;
        currentPage++;
        // Any move onto the last page takes this branch, even when the last page happens to be
        // full.
        if (currentPage >= pageAmount - 1)
        {
            currentPage = pageAmount - 1;
            // Fills only the checkpoints left over: with 25 checkpoints on page 2, slots 0 to 2
            // get checkpoints 22 to 24.
            for (int i = 0; i < categoryManagers.Count - (currentPage * amountPerPage); i++)
            {
                options[i].optionText.text = categoryManagers[i + (currentPage * amountPerPage)].saveThresholdName;
                options[i].isDeactivated = false;
            }
            // Empties the remaining slots (3 to 10 in the 25-checkpoint example) and marks them
            // deactivated.
            for (int i = categoryManagers.Count - (currentPage * amountPerPage); i < options.Count; i++)
            {
                options[i].optionText.text = "";
                options[i].isDeactivated = true;
            }
        }
        else
        {
            // Every page before the last holds exactly 11 checkpoints, so all slots are filled.
            for (int i = 0; i < amountPerPage; i++)
            {
                options[i].optionText.text = categoryManagers[i + (currentPage * amountPerPage)].saveThresholdName;
                options[i].isDeactivated = false;
            }
        }
        // The cursor moves only when the page actually changed and no panel is open. A press on
        // the last page redraws the same page and leaves the selection alone.
        if (!isConfirmationPanelActive && currentIndex >= 0 && currentPage != previousPage)
        {
            // Keeps the cursor on a real checkpoint: from slot 7 onto page 2 of 25 checkpoints,
            // Min(7, 25 - 22 - 1) = 2.
            SetSelectedOption(Mathf.Min(currentIndex, categoryManagers.Count - currentPage * amountPerPage - 1));
            SelectCategory(currentIndex);
        }
        // Updated on every call that passes the first check, including a press on the last page
        // that gets clamped back.
        pageNumberText.text = (currentPage + 1) + "/" + pageAmount;
    }

    void ShowPreviousPage()
    {
        if (pageAmount <= 1)
        {
            return;
        }
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
        int previousPage = currentPage;
        // Paired with the clamp below, so a press on page 0 redraws page 0 and skips the cursor
        // update.
        currentPage--;
        if (currentPage < 0)
        {
            currentPage = 0;
        }
        // All 11 slots are refilled and reactivated, which restores the slots that were emptied on
        // the last page. Every earlier page is full under the ceiling division.
        for (int i = 0; i < amountPerPage; i++)
        {
            options[i].optionText.text = categoryManagers[i + (currentPage * amountPerPage)].saveThresholdName;
            options[i].isDeactivated = false;
        }
        if (!isConfirmationPanelActive && currentIndex >= 0 && currentPage != previousPage)
        {
            // On a full page, count - page * 11 - 1 is at least 10, so currentIndex is always kept
            // unchanged.
            SetSelectedOption(Mathf.Min(currentIndex, categoryManagers.Count - currentPage * amountPerPage - 1));
            SelectCategory(currentIndex);
        }
        // The label is rewritten even when the page was clamped and did not change.
        pageNumberText.text = (currentPage + 1) + "/" + pageAmount;
    }

    /// <summary>
    /// currentIndex is set to -1 so that SetSelectedOption(0) does not return early: the panel
    /// opens with its selector on "confirm", the choice that submit fires.
    /// </summary>
    public void ShowConfirmationPanel()
    {
        // Set before SetSelectedOption, so that call moves the confirmation selector and not the
        // list selector.
        isConfirmationPanelActive = true;
        currentIndex = -1;
        // Only the panel is shown; the list slots and the shown checkpoint object stay as they
        // were behind it.
        confirmationPanel.SetActive(true);
        SetSelectedOption(0);
    }

    public void ConfirmSelection()
    {
        // Each case writes a complete preset without reading the current save, and later presets
        // repeat the earlier grants with higher values. A progress type that has no case writes
        // nothing, but the steps after the switch still run.
        switch (selectedProgressType)
        {
            // Unlocks two characters, completes stages 0 to 7 under 1, reveals area 2, and
            // discovers and unlocks recipes 0 to 5 and statues 0 to 1.
            case ProgressType.Grasslands:
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Sculptor);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Seamstress);
                for (int i = 0; i < 8; i++)
                {
                    SaveStateManager.instance.SaveStageState(1, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveAreaState(2, StageState.Revealed);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Restaurant, 7);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.SculptorsGallery, 5);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TailorShop, 6);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Forge, 6);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Bank, 5);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TownHall, 6);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TownSquare, 1);
                for (int i = 0; i < 6; i++)
                {
                    SaveStateManager.instance.DiscoverRecipe(i);
                    SaveStateManager.instance.UnlockRecipe(i);
                }
                for (int i = 0; i < 2; i++)
                {
                    SaveStateManager.instance.DiscoverStatue(i);
                    SaveStateManager.instance.UnlockStatue(i);
                }
                SaveStateManager.instance.DiscoverLetter(5);
                SaveStateManager.instance.DiscoverNews(3);
                GiveGrasslandsMaterials();
                break;
            // Builds on Grasslands: it adds Lumberjack, completes stages 0 to 8 under 2, reveals
            // stage 9, and raises building levels and recipe counts.
            case ProgressType.MidForest:
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Sculptor);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Seamstress);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Lumberjack);
                for (int i = 0; i < 8; i++)
                {
                    SaveStateManager.instance.SaveStageState(1, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveAreaState(2, StageState.Revealed);
                for (int i = 0; i < 9; i++)
                {
                    SaveStateManager.instance.SaveStageState(2, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveStageState(2, 9, StageState.Revealed);
                // Materials 22 and 23 are written directly in this case and in BeachMidForest,
                // outside the Give helpers.
                SaveStateManager.instance.SaveMaterialInfo(22, 1);
                SaveStateManager.instance.SaveMaterialInfo(23, 1);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Restaurant, 10);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.SculptorsGallery, 8);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TailorShop, 10);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Forge, 10);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Bank, 9);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TownHall, 10);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TownSquare, 1);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.LumberjackCabin, 4);
                for (int i = 0; i < 8; i++)
                {
                    SaveStateManager.instance.DiscoverRecipe(i);
                    SaveStateManager.instance.UnlockRecipe(i);
                }
                for (int i = 0; i < 2; i++)
                {
                    SaveStateManager.instance.DiscoverStatue(i);
                    SaveStateManager.instance.UnlockStatue(i);
                }
                SaveStateManager.instance.DiscoverLetter(5);
                SaveStateManager.instance.DiscoverLetter(8);
                SaveStateManager.instance.DiscoverNews(3);
                SaveStateManager.instance.DiscoverSecret(0);
                SaveStateManager.instance.DiscoverSecret(3);
                SaveStateManager.instance.DiscoverSecret(4);
                GiveGrasslandsMaterials();
                GiveMidForestMaterials();
                break;
            // Completes stages 0 to 14 and 17 to 21 under 2; this case writes nothing for 15 and
            // 16. It then marks area 2 completed and reveals area 4.
            case ProgressType.ForestComplete:
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Sculptor);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Seamstress);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Lumberjack);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Farmer);
                for (int i = 0; i < 8; i++)
                {
                    SaveStateManager.instance.SaveStageState(1, i, StageState.Completed);
                }
                for (int i = 0; i < 15; i++)
                {
                    SaveStateManager.instance.SaveStageState(2, i, StageState.Completed);
                }
                for (int i = 17; i < 22; i++)
                {
                    SaveStateManager.instance.SaveStageState(2, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveAreaState(2, StageState.Completed);
                SaveStateManager.instance.SaveAreaState(4, StageState.Revealed);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Restaurant, 14);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.SculptorsGallery, 12);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TailorShop, 10);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Forge, 14);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Bank, 12);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TownHall, 14);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TownSquare, 2);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.LumberjackCabin, 10);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Farm, 1);
                for (int i = 0; i < 11; i++)
                {
                    SaveStateManager.instance.DiscoverRecipe(i);
                    SaveStateManager.instance.UnlockRecipe(i);
                }
                // Recipe 17 and, below, statue 9 are granted apart from the loops, which stop at
                // 10 and 4.
                SaveStateManager.instance.DiscoverRecipe(17);
                SaveStateManager.instance.UnlockRecipe(17);
                for (int i = 0; i < 5; i++)
                {
                    SaveStateManager.instance.DiscoverStatue(i);
                    SaveStateManager.instance.UnlockStatue(i);
                }
                SaveStateManager.instance.DiscoverStatue(9);
                SaveStateManager.instance.UnlockStatue(9);
                SaveStateManager.instance.DiscoverLetter(5);
                SaveStateManager.instance.DiscoverLetter(8);
                SaveStateManager.instance.DiscoverLetter(11);
                SaveStateManager.instance.DiscoverNews(3);
                SaveStateManager.instance.DiscoverNews(6);
                SaveStateManager.instance.DiscoverNews(11);
                SaveStateManager.instance.DiscoverSecret(0);
                SaveStateManager.instance.DiscoverSecret(2);
                SaveStateManager.instance.DiscoverSecret(3);
                SaveStateManager.instance.DiscoverSecret(4);
                SaveStateManager.instance.DiscoverSecret(5);
                GiveGrasslandsMaterials();
                GiveMidForestMaterials();
                GiveForestCompleteMaterials();
                break;
            // Same as MidForest except for three changes: stages 0 to 9 under 1 are completed,
            // areas 1 and 3 are set, and TownSquare is level 2.
            case ProgressType.BeachMidForest:
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Sculptor);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Seamstress);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Lumberjack);
                for (int i = 0; i < 10; i++)
                {
                    SaveStateManager.instance.SaveStageState(1, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveAreaState(1, StageState.Completed);
                SaveStateManager.instance.SaveAreaState(2, StageState.Revealed);
                SaveStateManager.instance.SaveAreaState(3, StageState.Revealed);
                for (int i = 0; i < 9; i++)
                {
                    SaveStateManager.instance.SaveStageState(2, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveStageState(2, 9, StageState.Revealed);
                SaveStateManager.instance.SaveMaterialInfo(22, 1);
                SaveStateManager.instance.SaveMaterialInfo(23, 1);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Restaurant, 10);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.SculptorsGallery, 8);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TailorShop, 10);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Forge, 10);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Bank, 9);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TownHall, 10);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TownSquare, 2);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.LumberjackCabin, 4);
                for (int i = 0; i < 8; i++)
                {
                    SaveStateManager.instance.DiscoverRecipe(i);
                    SaveStateManager.instance.UnlockRecipe(i);
                }
                for (int i = 0; i < 2; i++)
                {
                    SaveStateManager.instance.DiscoverStatue(i);
                    SaveStateManager.instance.UnlockStatue(i);
                }
                SaveStateManager.instance.DiscoverLetter(5);
                SaveStateManager.instance.DiscoverLetter(8);
                SaveStateManager.instance.DiscoverNews(3);
                SaveStateManager.instance.DiscoverSecret(0);
                SaveStateManager.instance.DiscoverSecret(3);
                SaveStateManager.instance.DiscoverSecret(4);
                GiveGrasslandsMaterials();
                GiveMidForestMaterials();
                break;
            // ForestComplete with the same changes as BeachMidForest: ten stages under 1, area 1
            // completed and area 3 revealed.
            case ProgressType.BeachForestComplete:
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Sculptor);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Seamstress);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Lumberjack);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Farmer);
                for (int i = 0; i < 10; i++)
                {
                    SaveStateManager.instance.SaveStageState(1, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveAreaState(1, StageState.Completed);
                SaveStateManager.instance.SaveAreaState(3, StageState.Revealed);
                for (int i = 0; i < 15; i++)
                {
                    SaveStateManager.instance.SaveStageState(2, i, StageState.Completed);
                }
                for (int i = 17; i < 22; i++)
                {
                    SaveStateManager.instance.SaveStageState(2, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveAreaState(2, StageState.Completed);
                SaveStateManager.instance.SaveAreaState(4, StageState.Revealed);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Restaurant, 14);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.SculptorsGallery, 12);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TailorShop, 10);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Forge, 14);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Bank, 12);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TownHall, 14);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TownSquare, 2);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.LumberjackCabin, 10);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Farm, 1);
                for (int i = 0; i < 11; i++)
                {
                    SaveStateManager.instance.DiscoverRecipe(i);
                    SaveStateManager.instance.UnlockRecipe(i);
                }
                SaveStateManager.instance.DiscoverRecipe(17);
                SaveStateManager.instance.UnlockRecipe(17);
                for (int i = 0; i < 5; i++)
                {
                    SaveStateManager.instance.DiscoverStatue(i);
                    SaveStateManager.instance.UnlockStatue(i);
                }
                SaveStateManager.instance.DiscoverStatue(9);
                SaveStateManager.instance.UnlockStatue(9);
                SaveStateManager.instance.DiscoverLetter(5);
                SaveStateManager.instance.DiscoverLetter(8);
                SaveStateManager.instance.DiscoverLetter(11);
                SaveStateManager.instance.DiscoverNews(3);
                SaveStateManager.instance.DiscoverNews(6);
                SaveStateManager.instance.DiscoverNews(11);
                SaveStateManager.instance.DiscoverSecret(0);
                SaveStateManager.instance.DiscoverSecret(2);
                SaveStateManager.instance.DiscoverSecret(3);
                SaveStateManager.instance.DiscoverSecret(4);
                SaveStateManager.instance.DiscoverSecret(5);
                GiveGrasslandsMaterials();
                GiveMidForestMaterials();
                GiveForestCompleteMaterials();
                break;
            // Adds Fisherman. Under 3 it completes 0 to 6, 8 to 12 and 14 to 15, reveals 7, 13 and
            // 20, and does not write 16 to 19.
            case ProgressType.MidBeach:
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Sculptor);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Seamstress);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Lumberjack);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Farmer);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Fisherman);
                for (int i = 0; i < 10; i++)
                {
                    SaveStateManager.instance.SaveStageState(1, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveAreaState(1, StageState.Completed);
                SaveStateManager.instance.SaveAreaState(3, StageState.Revealed);
                for (int i = 0; i < 15; i++)
                {
                    SaveStateManager.instance.SaveStageState(2, i, StageState.Completed);
                }
                for (int i = 17; i < 22; i++)
                {
                    SaveStateManager.instance.SaveStageState(2, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveAreaState(2, StageState.Completed);
                SaveStateManager.instance.SaveAreaState(4, StageState.Revealed);
                for (int i = 0; i < 7; i++)
                {
                    SaveStateManager.instance.SaveStageState(3, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveStageState(3, 7, StageState.Revealed);
                for (int i = 8; i < 13; i++)
                {
                    SaveStateManager.instance.SaveStageState(3, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveStageState(3, 13, StageState.Revealed);
                for (int i = 14; i < 16; i++)
                {
                    SaveStateManager.instance.SaveStageState(3, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveStageState(3, 20, StageState.Revealed);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Restaurant, 14);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.SculptorsGallery, 12);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TailorShop, 10);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Forge, 14);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Bank, 12);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TownHall, 14);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TownSquare, 2);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.LumberjackCabin, 10);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Farm, 1);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.FishermansHut, 15);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Pier, 2);
                // Recipes 0 to 11 here, plus 17 below, and statues 0 to 5, plus 9 below.
                for (int i = 0; i < 12; i++)
                {
                    SaveStateManager.instance.DiscoverRecipe(i);
                    SaveStateManager.instance.UnlockRecipe(i);
                }
                SaveStateManager.instance.DiscoverRecipe(17);
                SaveStateManager.instance.UnlockRecipe(17);
                for (int i = 0; i < 6; i++)
                {
                    SaveStateManager.instance.DiscoverStatue(i);
                    SaveStateManager.instance.UnlockStatue(i);
                }
                SaveStateManager.instance.DiscoverStatue(9);
                SaveStateManager.instance.UnlockStatue(9);
                SaveStateManager.instance.DiscoverLetter(5);
                SaveStateManager.instance.DiscoverLetter(8);
                SaveStateManager.instance.DiscoverLetter(11);
                SaveStateManager.instance.DiscoverNews(3);
                SaveStateManager.instance.DiscoverNews(6);
                SaveStateManager.instance.DiscoverNews(11);
                SaveStateManager.instance.DiscoverSecret(0);
                SaveStateManager.instance.DiscoverSecret(2);
                SaveStateManager.instance.DiscoverSecret(3);
                SaveStateManager.instance.DiscoverSecret(4);
                SaveStateManager.instance.DiscoverSecret(5);
                SaveStateManager.instance.DiscoverSecret(6);
                SaveStateManager.instance.DiscoverSecret(7);
                SaveStateManager.instance.DiscoverSecret(8);
                SaveStateManager.instance.DiscoverSecret(9);
                GiveGrasslandsMaterials();
                GiveMidForestMaterials();
                GiveForestCompleteMaterials();
                GiveMidBeachMaterials();
                break;
            // Under 3 it completes 0 to 21 and 23 to 26 and reveals 22 and 27 to 29. The recipe
            // loop to 17 and the statue loop to 9 cover the separate grants of earlier cases.
            case ProgressType.BeachComplete:
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Sculptor);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Seamstress);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Lumberjack);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Farmer);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Fisherman);
                for (int i = 0; i < 10; i++)
                {
                    SaveStateManager.instance.SaveStageState(1, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveAreaState(1, StageState.Completed);
                SaveStateManager.instance.SaveAreaState(3, StageState.Revealed);
                for (int i = 0; i < 15; i++)
                {
                    SaveStateManager.instance.SaveStageState(2, i, StageState.Completed);
                }
                for (int i = 17; i < 22; i++)
                {
                    SaveStateManager.instance.SaveStageState(2, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveAreaState(2, StageState.Completed);
                SaveStateManager.instance.SaveAreaState(4, StageState.Revealed);
                for (int i = 0; i < 22; i++)
                {
                    SaveStateManager.instance.SaveStageState(3, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveStageState(3, 22, StageState.Revealed);
                for (int i = 23; i < 27; i++)
                {
                    SaveStateManager.instance.SaveStageState(3, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveStageState(3, 27, StageState.Revealed);
                SaveStateManager.instance.SaveStageState(3, 28, StageState.Revealed);
                SaveStateManager.instance.SaveStageState(3, 29, StageState.Revealed);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Restaurant, 14);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.SculptorsGallery, 12);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TailorShop, 10);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Forge, 14);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Bank, 12);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TownHall, 14);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TownSquare, 2);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.LumberjackCabin, 10);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Farm, 1);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.FishermansHut, 30);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Pier, 3);
                for (int i = 0; i < 18; i++)
                {
                    SaveStateManager.instance.DiscoverRecipe(i);
                    SaveStateManager.instance.UnlockRecipe(i);
                }
                for (int i = 0; i < 10; i++)
                {
                    SaveStateManager.instance.DiscoverStatue(i);
                    SaveStateManager.instance.UnlockStatue(i);
                }
                SaveStateManager.instance.DiscoverLetter(5);
                SaveStateManager.instance.DiscoverLetter(8);
                SaveStateManager.instance.DiscoverLetter(11);
                SaveStateManager.instance.DiscoverNews(3);
                SaveStateManager.instance.DiscoverNews(6);
                SaveStateManager.instance.DiscoverNews(11);
                SaveStateManager.instance.DiscoverSecret(0);
                SaveStateManager.instance.DiscoverSecret(2);
                SaveStateManager.instance.DiscoverSecret(3);
                SaveStateManager.instance.DiscoverSecret(4);
                SaveStateManager.instance.DiscoverSecret(5);
                SaveStateManager.instance.DiscoverSecret(6);
                SaveStateManager.instance.DiscoverSecret(7);
                SaveStateManager.instance.DiscoverSecret(8);
                SaveStateManager.instance.DiscoverSecret(9);
                GiveGrasslandsMaterials();
                GiveMidForestMaterials();
                GiveForestCompleteMaterials();
                GiveMidBeachMaterials();
                GiveBeachCompleteMaterials();
                break;
            // Adds Blacksmith. Under 4 it completes 0 to 15, 17 and 19, reveals 16, 18 and 21, and
            // hints 20 and 22; it also hints area 5.
            case ProgressType.MountainMid:
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Sculptor);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Seamstress);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Lumberjack);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Farmer);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Fisherman);
                SaveStateManager.instance.SaveUnlockedCharacter(CharacterClass.Blacksmith);
                for (int i = 0; i < 10; i++)
                {
                    SaveStateManager.instance.SaveStageState(1, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveAreaState(1, StageState.Completed);
                SaveStateManager.instance.SaveAreaState(3, StageState.Revealed);
                for (int i = 0; i < 15; i++)
                {
                    SaveStateManager.instance.SaveStageState(2, i, StageState.Completed);
                }
                for (int i = 17; i < 22; i++)
                {
                    SaveStateManager.instance.SaveStageState(2, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveAreaState(2, StageState.Completed);
                SaveStateManager.instance.SaveAreaState(4, StageState.Revealed);
                for (int i = 0; i < 22; i++)
                {
                    SaveStateManager.instance.SaveStageState(3, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveStageState(3, 22, StageState.Revealed);
                for (int i = 23; i < 27; i++)
                {
                    SaveStateManager.instance.SaveStageState(3, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveStageState(3, 27, StageState.Revealed);
                SaveStateManager.instance.SaveStageState(3, 28, StageState.Revealed);
                SaveStateManager.instance.SaveStageState(3, 29, StageState.Revealed);
                for (int i = 0; i < 16; i++)
                {
                    SaveStateManager.instance.SaveStageState(4, i, StageState.Completed);
                }
                SaveStateManager.instance.SaveStageState(4, 17, StageState.Completed);
                SaveStateManager.instance.SaveStageState(4, 19, StageState.Completed);
                SaveStateManager.instance.SaveStageState(4, 16, StageState.Revealed);
                SaveStateManager.instance.SaveStageState(4, 18, StageState.Revealed);
                SaveStateManager.instance.SaveStageState(4, 21, StageState.Revealed);
                SaveStateManager.instance.SaveStageState(4, 20, StageState.Hinted);
                SaveStateManager.instance.SaveStageState(4, 22, StageState.Hinted);
                SaveStateManager.instance.SaveAreaState(5, StageState.Hinted);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Restaurant, 22);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.SculptorsGallery, 21);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TailorShop, 12);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Forge, 24);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Bank, 25);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TownHall, 24);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.TownSquare, 3);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.LumberjackCabin, 20);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Farm, 17);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.FishermansHut, 43);
                SaveStateManager.instance.SaveBuildingLevel(BuildingNames.Pier, 3);
                for (int i = 0; i < 23; i++)
                {
                    SaveStateManager.instance.DiscoverRecipe(i);
                    SaveStateManager.instance.UnlockRecipe(i);
                }
                for (int i = 0; i < 13; i++)
                {
                    SaveStateManager.instance.DiscoverStatue(i);
                    SaveStateManager.instance.UnlockStatue(i);
                }
                SaveStateManager.instance.DiscoverLetter(5);
                SaveStateManager.instance.DiscoverLetter(8);
                SaveStateManager.instance.DiscoverLetter(11);
                SaveStateManager.instance.DiscoverLetter(21);
                SaveStateManager.instance.DiscoverNews(3);
                SaveStateManager.instance.DiscoverNews(6);
                SaveStateManager.instance.DiscoverNews(11);
                SaveStateManager.instance.DiscoverSecret(0);
                SaveStateManager.instance.DiscoverSecret(2);
                SaveStateManager.instance.DiscoverSecret(3);
                SaveStateManager.instance.DiscoverSecret(4);
                SaveStateManager.instance.DiscoverSecret(5);
                SaveStateManager.instance.DiscoverSecret(6);
                SaveStateManager.instance.DiscoverSecret(7);
                SaveStateManager.instance.DiscoverSecret(8);
                SaveStateManager.instance.DiscoverSecret(9);
                GiveGrasslandsMaterials();
                GiveMidForestMaterials();
                GiveForestCompleteMaterials();
                GiveMidBeachMaterials();
                GiveBeachCompleteMaterials();
                GiveMountainMaterials();
                // This is the only case that sets weapon and clothing levels: both helpers write 5
                // for seven classes.
                SetSmithingSystemWeaponLevels(5);
                SetWeavinggSystemWeaponLevels(5);
                break;
        }
        // Runs before saving. It returns the cursor from the panel to the confirmed checkpoint's
        // slot.
        HideConfirmationPanel();
        // SaveToFile is called once, after every write of the chosen case has been made.
        SaveStateManager.instance.SaveToFile();
        // The second argument is passed as false; its effect is defined in NotificationPanel.
        notificationPanel.ShowNotification("Saved File Altered", false);
    }

    /// <summary>
    /// The cursor returns to the selected checkpoint's slot on its page: on page 2, checkpoint 14
    /// gives slot 3 of the 11 page slots.
    /// </summary>
    public void HideConfirmationPanel()
    {
        // Cleared first, so SetSelectedOption treats currentIndex as a list slot again.
        isConfirmationPanelActive = false;
        confirmationPanel.SetActive(false);
        // selectedCategoryIndex counts checkpoints across all pages, so the remainder gives the
        // slot number on its page.
        currentIndex = selectedCategoryIndex % amountPerPage;
        SetSelectedOption(currentIndex);
    }

    /// <summary>
    /// Grants the first set of materials. Every ConfirmSelection case calls it, and each later
    /// helper runs only together with all the earlier ones.
    /// </summary>
    private void GiveGrasslandsMaterials()
    {
        // Each call passes 1 as the second argument, for a fixed list of material indices.
        SaveStateManager.instance.SaveMaterialInfo(0, 1);
        SaveStateManager.instance.SaveMaterialInfo(1, 1);
        SaveStateManager.instance.SaveMaterialInfo(2, 1);
        SaveStateManager.instance.SaveMaterialInfo(5, 1);
        SaveStateManager.instance.SaveMaterialInfo(6, 1);
        SaveStateManager.instance.SaveMaterialInfo(7, 1);
        SaveStateManager.instance.SaveMaterialInfo(11, 1);
        SaveStateManager.instance.SaveMaterialInfo(12, 1);
        SaveStateManager.instance.SaveMaterialInfo(13, 1);
    }

    /// <summary>
    /// Called by every case except Grasslands.
    /// </summary>
    private void GiveMidForestMaterials()
    {
        SaveStateManager.instance.SaveMaterialInfo(4, 1);
        SaveStateManager.instance.SaveMaterialInfo(8, 1);
        SaveStateManager.instance.SaveMaterialInfo(15, 1);
        SaveStateManager.instance.SaveMaterialInfo(16, 1);
        SaveStateManager.instance.SaveMaterialInfo(17, 1);
        SaveStateManager.instance.SaveMaterialInfo(18, 1);
    }
    
    /// <summary>
    /// Called by ForestComplete, BeachForestComplete, MidBeach, BeachComplete and MountainMid.
    /// </summary>
    private void GiveForestCompleteMaterials()
    {
        SaveStateManager.instance.SaveMaterialInfo(19, 1);
        SaveStateManager.instance.SaveMaterialInfo(20, 1);
        SaveStateManager.instance.SaveMaterialInfo(30, 1);
        SaveStateManager.instance.SaveMaterialInfo(16, 1);
    }
    
    /// <summary>
    /// Called by MidBeach, BeachComplete and MountainMid.
    /// </summary>
    private void GiveMidBeachMaterials()
    {
        SaveStateManager.instance.SaveMaterialInfo(9, 1);
        SaveStateManager.instance.SaveMaterialInfo(10, 1);
        SaveStateManager.instance.SaveMaterialInfo(21, 1);
        SaveStateManager.instance.SaveMaterialInfo(33, 1);
        SaveStateManager.instance.SaveMaterialInfo(35, 1);
        SaveStateManager.instance.SaveMaterialInfo(38, 1);
    }

    /// <summary>
    /// Called only by BeachComplete and MountainMid.
    /// </summary>
    private void GiveBeachCompleteMaterials()
    {
        SaveStateManager.instance.SaveMaterialInfo(36, 1);
        SaveStateManager.instance.SaveMaterialInfo(37, 1);
    }
    
    /// <summary>
    /// Called only by MountainMid. It is the last material helper in that case's chain.
    /// </summary>
    private void GiveMountainMaterials()
    {
        SaveStateManager.instance.SaveMaterialInfo(24, 1);
        SaveStateManager.instance.SaveMaterialInfo(25, 1);
        SaveStateManager.instance.SaveMaterialInfo(26, 1);
        SaveStateManager.instance.SaveMaterialInfo(65, 1);
        SaveStateManager.instance.SaveMaterialInfo(66, 1);
        SaveStateManager.instance.SaveMaterialInfo(67, 1);
        SaveStateManager.instance.SaveMaterialInfo(68, 1);
        SaveStateManager.instance.SaveMaterialInfo(70, 1);
        SaveStateManager.instance.SaveMaterialInfo(71, 1);
        SaveStateManager.instance.SaveMaterialInfo(72, 1);
        SaveStateManager.instance.SaveMaterialInfo(28, 1);
        SaveStateManager.instance.SaveMaterialInfo(84, 1);
    }

    /// <summary>
    /// Writes the same value as both the smithing weapon level and the smithing skill point amount
    /// for seven classes, including Chef, which no case unlocks.
    /// </summary>
    private void SetSmithingSystemWeaponLevels (int level)
    {
        SaveStateManager.instance.SetSmithingSystemWeaponLevel(CharacterClass.Chef, level);
        SaveStateManager.instance.SetSmithingSystemWeaponLevel(CharacterClass.Sculptor, level);
        SaveStateManager.instance.SetSmithingSystemWeaponLevel(CharacterClass.Seamstress, level);
        SaveStateManager.instance.SetSmithingSystemWeaponLevel(CharacterClass.Lumberjack, level);
        SaveStateManager.instance.SetSmithingSystemWeaponLevel(CharacterClass.Farmer, level);
        SaveStateManager.instance.SetSmithingSystemWeaponLevel(CharacterClass.Fisherman, level);
        SaveStateManager.instance.SetSmithingSystemWeaponLevel(CharacterClass.Blacksmith, level);
        SaveStateManager.instance.SetSmithingSystemSkillPointAmount(CharacterClass.Chef, level);
        SaveStateManager.instance.SetSmithingSystemSkillPointAmount(CharacterClass.Sculptor, level);
        SaveStateManager.instance.SetSmithingSystemSkillPointAmount(CharacterClass.Seamstress, level);
        SaveStateManager.instance.SetSmithingSystemSkillPointAmount(CharacterClass.Lumberjack, level);
        SaveStateManager.instance.SetSmithingSystemSkillPointAmount(CharacterClass.Farmer, level);
        SaveStateManager.instance.SetSmithingSystemSkillPointAmount(CharacterClass.Fisherman, level);
        SaveStateManager.instance.SetSmithingSystemSkillPointAmount(CharacterClass.Blacksmith, level);
    }

    /// <summary>
    /// Mirrors SetSmithingSystemWeaponLevels for weaving: it writes the same value as the clothing
    /// level and the skill point amount for the same seven classes.
    /// </summary>
    private void SetWeavinggSystemWeaponLevels (int level)
    {
        SaveStateManager.instance.SetWeavingSystemClothingLevel(CharacterClass.Chef, level);
        SaveStateManager.instance.SetWeavingSystemClothingLevel(CharacterClass.Sculptor, level);
        SaveStateManager.instance.SetWeavingSystemClothingLevel(CharacterClass.Seamstress, level);
        SaveStateManager.instance.SetWeavingSystemClothingLevel(CharacterClass.Lumberjack, level);
        SaveStateManager.instance.SetWeavingSystemClothingLevel(CharacterClass.Farmer, level);
        SaveStateManager.instance.SetWeavingSystemClothingLevel(CharacterClass.Fisherman, level);
        SaveStateManager.instance.SetWeavingSystemClothingLevel(CharacterClass.Blacksmith, level);
        SaveStateManager.instance.SetWeavingSystemSkillPointAmount(CharacterClass.Chef, level);
        SaveStateManager.instance.SetWeavingSystemSkillPointAmount(CharacterClass.Sculptor, level);
        SaveStateManager.instance.SetWeavingSystemSkillPointAmount(CharacterClass.Seamstress, level);
        SaveStateManager.instance.SetWeavingSystemSkillPointAmount(CharacterClass.Lumberjack, level);
        SaveStateManager.instance.SetWeavingSystemSkillPointAmount(CharacterClass.Farmer, level);
        SaveStateManager.instance.SetWeavingSystemSkillPointAmount(CharacterClass.Fisherman, level);
        SaveStateManager.instance.SetWeavingSystemSkillPointAmount(CharacterClass.Blacksmith, level);
    }
}
