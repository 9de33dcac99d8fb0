/*
 * Runs an elixir screen with two focus areas: a paged grid of discovered elixirs (elixirMenuSlots)
 * and a row of equipped slots (elixirSlots). Both share one currentIndex, and isElixirSlotSelected
 * says which list it points into. Initialization reads discovery, unlock and equip state from
 * SaveStateManager, fills the grid page by page, and turns on only as many equipped slots as are
 * unlocked. Navigation moves the highlight and rebuilds the name and skills panel. Highlighting a
 * grid slot that reports isLocked opens newElixirMenu, and while that panel is open the right
 * trigger spends materials to unlock the elixir. Confirm equips or unequips an elixir, and
 * CloseMenu writes the equipped slots back to the save.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class ElixirSystemMenu : BuildingSubMenu
{
    /// <summary>
    /// Grid slots. The first amountPerPage of them are refilled on every page change, so once there
    /// is more than one page the list needs at least amountPerPage entries.
    /// </summary>
    public List<ElixirMenuSlot> elixirMenuSlots = new List<ElixirMenuSlot>();
    /// <summary>
    /// Equipped slots. Only the first amountOfElixirSlotsUnlocked are active and reachable by
    /// left/right navigation.
    /// </summary>
    public List<ElixirSystemSlot> elixirSlots = new List<ElixirSystemSlot>();

    /// <summary>
    /// When true, base open and close are skipped, notifications go to notificationPanel, and
    /// village material counters are not updated.
    /// </summary>
    public bool isInsideCharacterSelectionScreen = false;

    public NotificationPanel notificationPanel;
    public NewElixirMenu newElixirMenu;
    public ElixirDatabase elixirDatabase;
    public SoundEffectsManager soundEffectsManager;

    public TextMeshProUGUI pageNumberText;

    public GameObject turnPageRightButton;
    public GameObject turnPageLeftButton;

    public TextMeshProUGUI selectedElixirName;

    public GameObject elixirSkillsHolder;

    public TextMeshProUGUI confirmButtonText;

    public LocalizedString noMaterialsToConcoctNotification, noAvailableSlotsNotification, elixirAlreadySelectedNotification, brewFirstNotification;

    public GameObject turnPageLeftGamepadController;
    public GameObject turnPageRightGamepadController;

    public LocalizedString selectLocalizedString;
    public LocalizedString removeLocalizedString;

    /// <summary>
    /// Built in database order on the first initialization. Later reloads only append newly
    /// discovered elixirs, so no elixir appears twice.
    /// </summary>
    private List<Elixir> discoveredElixirs = new List<Elixir>();

    private int pageAmount;
    /// <summary>
    /// Page size. With 23 discovered elixirs, pageAmount becomes (23 + 9) / 10 = 3.
    /// </summary>
    private int amountPerPage = 10;
    private int currentPage;

    /// <summary>
    /// Points into elixirSlots while isElixirSlotSelected is true, otherwise into elixirMenuSlots.
    /// Every switch between the two areas sets it explicitly.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// The page on which the grid highlight was last placed. Page turning shows the highlight only
    /// while currentPage equals it.
    /// </summary>
    private int selectedItemPage;

    private bool isElixirSlotSelected;

    /// <summary>
    /// Tracks whether newElixirMenu is showing. ConcoctElixir acts only while it is true, and
    /// OnSelectUI refuses to equip while it is true.
    /// </summary>
    public bool isNewElixirMenuActive = false;

    /// <summary>
    /// Read from the save on each initialization. It bounds the equipped-slot wraparound and
    /// decides which equipped slots are active.
    /// </summary>
    private int amountOfElixirSlotsUnlocked;

    private bool isInitialized;
    /// <summary>
    /// Set by SetNewContentUnlocked and consumed by the next InitializeElixirSystemMenu call, which
    /// then reloads elixirs and slots.
    /// </summary>
    private bool newContentUnlocked;

    /// <summary>
    /// The live instance of the highlighted elixir's skills prefab under elixirSkillsHolder. It is
    /// replaced each time the description changes.
    /// </summary>
    private GameObject elixirSkillsInfo;

    public override void InitializeSubMenu()
    {
        InitializeElixirSystemMenu();
    }

    /// <summary>
    /// The first call loads everything and highlights grid slot 0. Later calls do nothing unless
    /// SetNewContentUnlocked was called in between; in that case discovery, pages and equipped
    /// slots are reloaded without moving the highlight.
    /// </summary>
    public void InitializeElixirSystemMenu()
    {
        if (!isInitialized)
        { 
            amountOfElixirSlotsUnlocked = SaveStateManager.instance.LoadAmountOfElixirSystemSlotsUnlocked();

            SetDiscoveredElixirs();
            SetInitialElixirs();
            InitializeElixirSlots();

            currentIndex = 0;

            // Assumes elixirMenuSlots is non-empty. If slot 0 holds no elixir, the description
            // call below only hides the name.
            elixirMenuSlots[0].SelectSlot();
            DefineElixirNameAndDescription(elixirMenuSlots[0].elixir);

            newElixirMenu.DefineVillageUIManager(villageUIManager);

            isInitialized = true;
        }
        else if(newContentUnlocked)
        {
            // Cleared first, so repeated calls without new unlocks skip the reload.
            newContentUnlocked = false;

            amountOfElixirSlotsUnlocked = SaveStateManager.instance.LoadAmountOfElixirSystemSlotsUnlocked();

            SetDiscoveredElixirs();
            // Resets currentPage to 0 and refills the grid, so the player lands back on the first
            // page.
            SetInitialElixirs();
            InitializeElixirSlots();
        }
    }

    /// <summary>
    /// Only marks data for reload. The reload happens the next time InitializeElixirSystemMenu
    /// runs, for example through InitializeSubMenu.
    /// </summary>
    public void SetNewContentUnlocked()
    {
        newContentUnlocked = true;
    }

    public override void CloseInnerMenu()
    {
        newElixirMenu.HideUI(true);
    }

    /// <summary>
    /// Restores the description and confirm label for whichever area has focus. In the grid case it
    /// also pins selectedItemPage to the visible page, because the highlight is being shown there.
    /// </summary>
    public override void OpenMenu()
    {
        if (!isInsideCharacterSelectionScreen)
        {
            base.OpenMenu();
        }

        if (isElixirSlotSelected)
        {
            DefineElixirNameAndDescription(elixirSlots[currentIndex].elixir);
            confirmButtonText.text = removeLocalizedString.GetLocalizedString();
        }
        else
        {
            DefineElixirNameAndDescription(elixirMenuSlots[currentIndex].elixir);
            selectedItemPage = currentPage;
            confirmButtonText.text = selectLocalizedString.GetLocalizedString();
        }
    }

    public override void PlayOpeningSound()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/Elixir_Open");
    }

    /// <summary>
    /// Scans the database in order and appends each discovered elixir once. The list is never
    /// cleared, so IsElixirAlreadyAdded is what stops a second pass from duplicating entries.
    /// </summary>
    protected void SetDiscoveredElixirs()
    {
        for (int i = 0; i < elixirDatabase.elixirs.Count; i++)
        {
            if (SaveStateManager.instance.IsElixirDiscovered(elixirDatabase.elixirs[i].elixirID) && 
                !IsElixirAlreadyAdded(elixirDatabase.elixirs[i].elixirID))
            {
                discoveredElixirs.Add(elixirDatabase.elixirs[i]);
            }
        }
    }

    protected void SetInitialElixirs()
    {
        // Ceiling division: 10 elixirs give 1 page, 11 give 2, and 0 give 0, which takes the
        // single-page branch.
        pageAmount = (discoveredElixirs.Count + amountPerPage - 1) / amountPerPage;

        // With several pages, only page 0 is loaded here; ShowNextPage and ShowPreviousPage load
        // the rest. Page 0 is always full in this branch, so all amountPerPage slots are filled.
        if (pageAmount > 1)
        {
            currentPage = 0;
            for (int k = 0; k < amountPerPage; k++)
            {
                // currentPage is 0 here, so the unlock check on discoveredElixirs[k] matches the
                // elixir being placed.
                elixirMenuSlots[k].SetElixir(discoveredElixirs[k + currentPage * amountPerPage], SaveStateManager.instance.IsElixirUnlocked(discoveredElixirs[k].elixirID));
            }

            turnPageLeftButton.SetActive(true);
            turnPageRightButton.SetActive(true);

            pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
        }
        else
        {
            currentPage = 0;
            for (int j = 0; j < discoveredElixirs.Count; j++)
            {
                elixirMenuSlots[j].SetElixir(discoveredElixirs[j], SaveStateManager.instance.IsElixirUnlocked(discoveredElixirs[j].elixirID));
            }
            // Starts at the first unused slot (currentPage is 0, so at discoveredElixirs.Count)
            // and clears the rest. For example, 4 elixirs and 10 slots clear slots 4 through 9.
            for (int h = discoveredElixirs.Count - currentPage * amountPerPage; h < elixirMenuSlots.Count; h++)
            {
                elixirMenuSlots[h].RemoveElixir();
            }

            turnPageLeftButton.SetActive(false);
            turnPageRightButton.SetActive(false);

            // The label is blanked and both arrows hidden because there is no other page to turn
            // to.
            pageNumberText.text = "";
        }
    }

    /// <summary>
    /// The saved list is indexed by equipped-slot position, with -1 meaning empty, and a saved ID
    /// is used directly as a position in elixirDatabase.elixirs. Slots beyond the unlocked count
    /// are marked locked and hidden, which keeps them out of navigation and out of
    /// AddElixirToSelectedElixirs.
    /// </summary>
    protected void InitializeElixirSlots()
    {
        List<int> selectedElixirIDs = SaveStateManager.instance.LoadSelectedElixirs();

        for (int i = 0; i < amountOfElixirSlotsUnlocked; i++)
        {
            elixirSlots[i].isLocked = false;
            elixirSlots[i].gameObject.SetActive(true);

            // An entry of -1 leaves the slot as it is; the slot is not cleared here.
            if (selectedElixirIDs[i] != -1)
            {
                elixirSlots[i].SetElixir(elixirDatabase.elixirs[selectedElixirIDs[i]]);
            }
        }

        for (int j = amountOfElixirSlotsUnlocked; j < elixirSlots.Count; j++)
        {
            elixirSlots[j].isLocked = true;
            elixirSlots[j].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// What confirm does depends on focus. On an equipped slot it unequips; on the grid it equips,
    /// unless newElixirMenu is open for the highlighted elixir, in which case it only shows the
    /// brewFirst notification.
    /// </summary>
    public override void OnSelectUI()
    {
        if (isElixirSlotSelected)
        {
            RemoveElixirFromSelectedElixirs();
        }
        else
        {
            if (!isNewElixirMenuActive)
            {
                AddElixirToSelectedElixirs();
            }
            else
            {
                if (isInsideCharacterSelectionScreen)
                {
                    notificationPanel.ShowNotification(brewFirstNotification.GetLocalizedString(), true);

                }
                else
                {
                    villageManager.ShowNotification(brewFirstNotification.GetLocalizedString(), true);
                }
            }
        }
    }

    /// <summary>
    /// Closes newElixirMenu first so its flag is reset. In the village, the menu then leaves
    /// through its "Hide" animation rather than CloseMenu.
    /// </summary>
    public override void OnGoBack()
    {
        if (isNewElixirMenuActive)
        {
            newElixirMenu.HideUI();
            isNewElixirMenuActive = false;
        }

        if (isInsideCharacterSelectionScreen)
        {
            CloseMenu();
        }
        else
        {
            animator.Play("Hide");
            villageManager.HideBuildingUpgradeUI();
        }
    }

    /// <summary>
    /// Initializing first fills the slots from the save before SaveSelectedElixirsState writes them
    /// back.
    /// </summary>
    public override void CloseMenu()
    {
        if (!isInitialized)
        {
            InitializeElixirSystemMenu();
        }

        SaveStateManager.instance.SaveSelectedElixirsState(elixirSlots);

        if (!isInsideCharacterSelectionScreen)
        {
            base.CloseMenu();
        }

        if (isNewElixirMenuActive)
        {
            newElixirMenu.HideUI();
            isNewElixirMenuActive = false;
        }
    }

    /// <summary>
    /// Horizontal movement stays inside the focused area and wraps. Among equipped slots it cycles
    /// through the unlocked ones only (with 3 unlocked, left from 0 goes to 2). In the grid it
    /// cycles through all of elixirMenuSlots without changing page.
    /// </summary>
    public override void MoveSelectorLeft()
    {
        if (isElixirSlotSelected)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

            elixirSlots[currentIndex].RemoveSelection();

            currentIndex--;

            if(currentIndex < 0)
            {
                currentIndex = amountOfElixirSlotsUnlocked - 1;
            }

            elixirSlots[currentIndex].SelectSlot();

            DefineElixirNameAndDescription(elixirSlots[currentIndex].elixir);

            confirmButtonText.text = removeLocalizedString.GetLocalizedString();
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

            elixirMenuSlots[currentIndex].RemoveSelection();

            currentIndex--;

            if (currentIndex < 0)
            {
                currentIndex = elixirMenuSlots.Count - 1;
            }

            elixirMenuSlots[currentIndex].SelectSlot();

            DefineElixirNameAndDescription(elixirMenuSlots[currentIndex].elixir);

            // Opens newElixirMenu when the highlighted slot reports isLocked, and closes it
            // otherwise.
            DefineNewElixirMenuStatus(elixirMenuSlots[currentIndex].elixir, elixirMenuSlots[currentIndex].isLocked);

            confirmButtonText.text = selectLocalizedString.GetLocalizedString();
        }
    }

    /// <summary>
    /// Mirror of MoveSelectorLeft. Right from the last unlocked equipped slot or from the last grid
    /// slot wraps to 0.
    /// </summary>
    public override void MoveSelectorRight()
    {
        if (isElixirSlotSelected)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

            elixirSlots[currentIndex].RemoveSelection();

            currentIndex++;

            if (currentIndex >= amountOfElixirSlotsUnlocked)
            {
                currentIndex = 0;
            }

            elixirSlots[currentIndex].SelectSlot();

            DefineElixirNameAndDescription(elixirSlots[currentIndex].elixir);

            confirmButtonText.text = removeLocalizedString.GetLocalizedString();
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

            elixirMenuSlots[currentIndex].RemoveSelection();

            currentIndex++;

            if (currentIndex >= elixirMenuSlots.Count)
            {
                currentIndex = 0;
            }

            elixirMenuSlots[currentIndex].SelectSlot();

            DefineElixirNameAndDescription(elixirMenuSlots[currentIndex].elixir);

            DefineNewElixirMenuStatus(elixirMenuSlots[currentIndex].elixir, elixirMenuSlots[currentIndex].isLocked);

            confirmButtonText.text = selectLocalizedString.GetLocalizedString();
        }
    }

    /// <summary>
    /// The grid is treated as rows of five. From the equipped slots, up enters the grid at index 5.
    /// From the grid, up moves one row, and from the first row (indices 0 to 4) it leaves the grid
    /// for equipped slot 0.
    /// </summary>
    public override void MoveSelectorUp()
    {
        if (isElixirSlotSelected)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

            isElixirSlotSelected = false;

            elixirSlots[currentIndex].RemoveSelection();

            currentIndex = 5;

            elixirMenuSlots[currentIndex].SelectSlot();

            DefineElixirNameAndDescription(elixirMenuSlots[currentIndex].elixir);

            DefineNewElixirMenuStatus(elixirMenuSlots[currentIndex].elixir, elixirMenuSlots[currentIndex].isLocked);
            confirmButtonText.text = selectLocalizedString.GetLocalizedString();
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

            int previousIndex = currentIndex;

            // For example, index 7 becomes 2 and stays in the grid, while index 3 becomes -2 and
            // switches focus to the equipped slots.
            currentIndex -= 5;

            if (currentIndex < 0)
            {
                isElixirSlotSelected = true;

                elixirMenuSlots[previousIndex].RemoveSelection();

                currentIndex = 0;

                elixirSlots[currentIndex].SelectSlot();

                DefineElixirNameAndDescription(elixirSlots[currentIndex].elixir);

                // The panel belongs to grid slots only, so it is closed when focus moves to the
                // equipped slots.
                if (isNewElixirMenuActive)
                {
                    newElixirMenu.HideUI();
                    isNewElixirMenuActive = false;
                }

                confirmButtonText.text = removeLocalizedString.GetLocalizedString();
            }
            else
            {
                elixirMenuSlots[previousIndex].RemoveSelection();

                elixirMenuSlots[currentIndex].SelectSlot();

                DefineElixirNameAndDescription(elixirMenuSlots[currentIndex].elixir);

                DefineNewElixirMenuStatus(elixirMenuSlots[currentIndex].elixir, elixirMenuSlots[currentIndex].isLocked);
                confirmButtonText.text = selectLocalizedString.GetLocalizedString();
            }
        }
    }

    /// <summary>
    /// From the grid, down moves one row, and stepping past the last slot switches to equipped slot
    /// 0 (with 10 slots, index 7 becomes 12 and switches). From the equipped slots, down enters the
    /// grid at index 0.
    /// </summary>
    public override void MoveSelectorDown()
    {
        if (!isElixirSlotSelected)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

            int previousIndex = currentIndex;

            currentIndex += 5;

            if (currentIndex >= elixirMenuSlots.Count)
            {
                elixirMenuSlots[previousIndex].RemoveSelection();

                isElixirSlotSelected = true;

                currentIndex = 0;

                elixirSlots[currentIndex].SelectSlot();

                DefineElixirNameAndDescription(elixirSlots[currentIndex].elixir);

                if (isNewElixirMenuActive)
                {
                    newElixirMenu.HideUI();
                    isNewElixirMenuActive = false;
                }

                confirmButtonText.text = removeLocalizedString.GetLocalizedString();
            }
            else
            {
                elixirMenuSlots[previousIndex].RemoveSelection();

                elixirMenuSlots[currentIndex].SelectSlot();

                DefineElixirNameAndDescription(elixirMenuSlots[currentIndex].elixir);

                DefineNewElixirMenuStatus(elixirMenuSlots[currentIndex].elixir, elixirMenuSlots[currentIndex].isLocked);
                confirmButtonText.text = selectLocalizedString.GetLocalizedString();
            }
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

            isElixirSlotSelected = false;

            elixirSlots[currentIndex].RemoveSelection();

            currentIndex = 0;

            elixirMenuSlots[currentIndex].SelectSlot();

            DefineElixirNameAndDescription(elixirMenuSlots[currentIndex].elixir);

            DefineNewElixirMenuStatus(elixirMenuSlots[currentIndex].elixir, elixirMenuSlots[currentIndex].isLocked);
            confirmButtonText.text = selectLocalizedString.GetLocalizedString();
        }
    }

    /// <summary>
    /// Re-highlights the current slot when this submenu regains focus. Only the grid side also
    /// refreshes the description and newElixirMenu.
    /// </summary>
    public override void ActivateSubMenu()
    {
        if (isElixirSlotSelected)
        {
            elixirSlots[currentIndex].SelectSlot();
        }
        else
        {
            elixirMenuSlots[currentIndex].SelectSlot();
            DefineElixirNameAndDescription(elixirMenuSlots[currentIndex].elixir);
            DefineNewElixirMenuStatus(elixirMenuSlots[currentIndex].elixir, elixirMenuSlots[currentIndex].isLocked);
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/Elixir_Open");
    }

    /// <summary>
    /// Drops the highlight and closes newElixirMenu, so nothing stays active while another submenu
    /// has focus.
    /// </summary>
    public override void DeactivateSubMenu()
    {
        if (isElixirSlotSelected)
        {
            elixirSlots[currentIndex].RemoveSelection();
        }
        else
        {
            elixirMenuSlots[currentIndex].RemoveSelection();

            if (isNewElixirMenuActive)
            {
                newElixirMenu.HideUI();
                isNewElixirMenuActive = false;
            }
        }
    }

    /// <summary>
    /// After the next page is loaded, the highlight is shown only if this is the page where the
    /// selection was made; currentIndex itself is kept. This page check also applies to the
    /// equipped-slot highlight.
    /// </summary>
    public override void TurnPageRight()
    {
        ShowNextPage();

        if (isElixirSlotSelected)
        {
            if (currentPage == selectedItemPage)
            {
                elixirSlots[currentIndex].SelectSlot();
            }
            else
            {
                elixirSlots[currentIndex].RemoveSelection();
            }
        }
        else
        {
            if (currentPage == selectedItemPage)
            {
                elixirMenuSlots[currentIndex].SelectSlot();
            }
            else
            {
                elixirMenuSlots[currentIndex].RemoveSelection();
            }
            // Passing null when away from the selection page closes newElixirMenu.
            DefineNewElixirMenuStatus(currentPage == selectedItemPage ? elixirMenuSlots[currentIndex].elixir : null, elixirMenuSlots[currentIndex].isLocked);
        }
    }

    /// <summary>
    /// Same as TurnPageRight, after moving one page back.
    /// </summary>
    public override void TurnPageLeft()
    {
        ShowPreviousPage();

        if (isElixirSlotSelected)
        {
            if (currentPage == selectedItemPage)
            {
                elixirSlots[currentIndex].SelectSlot();
            }
            else
            {
                elixirSlots[currentIndex].RemoveSelection();
            }
        }
        else
        {
            if (currentPage == selectedItemPage)
            {
                elixirMenuSlots[currentIndex].SelectSlot();
            }
            else
            {
                elixirMenuSlots[currentIndex].RemoveSelection();
            }
            DefineNewElixirMenuStatus(currentPage == selectedItemPage ? elixirMenuSlots[currentIndex].elixir : null, elixirMenuSlots[currentIndex].isLocked);
        }
    }

    /// <summary>
    /// Advances one page and clamps at the last. The last page may be partial: with 23 elixirs and
    /// 3 pages, page 2 fills slots 0 to 2 from indices 20 to 22 and clears slot 3 onward. Nothing
    /// happens with one page or none.
    /// </summary>
    private void ShowNextPage()
    {
        if (pageAmount > 1)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");

            currentPage++;
            if (currentPage >= pageAmount - 1)
            {
                currentPage = pageAmount - 1;

                for (int i = 0; i < discoveredElixirs.Count - currentPage * amountPerPage; i++)
                {
                    // The slot receives the elixir's unlocked state, as in the first layout.
                    bool isLocked = SaveStateManager.instance.IsElixirUnlocked(discoveredElixirs[(i + currentPage * amountPerPage)].elixirID);
                    elixirMenuSlots[i].SetElixir(discoveredElixirs[(i + currentPage * amountPerPage)], isLocked);
                }

                for (int i = discoveredElixirs.Count - currentPage * amountPerPage; i < elixirMenuSlots.Count; i++)
                {
                    elixirMenuSlots[i].RemoveElixir();
                }
            }
            else
            {
                // Pages before the last hold exactly amountPerPage elixirs, so no slot needs
                // clearing.
                for (int i = 0; i < amountPerPage; i++)
                {
                    bool isLocked = SaveStateManager.instance.IsElixirUnlocked(discoveredElixirs[(i + currentPage * amountPerPage)].elixirID);
                    elixirMenuSlots[i].SetElixir(discoveredElixirs[(i + currentPage * amountPerPage)], isLocked);
                }
            }

            // The label is 1-based, for example "3/3" on the last of three pages.
            pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
        }
    }

    /// <summary>
    /// Steps back one page and clamps at 0. Every page before the last is full, so all
    /// amountPerPage slots are refilled, including any cleared while the partial last page was
    /// shown.
    /// </summary>
    private void ShowPreviousPage()
    {
        if (pageAmount > 1)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");

            currentPage--;
            if (currentPage < 0)
            {
                currentPage = 0;
            }

            for (int i = 0; i < amountPerPage; i++)
            {
                bool isLocked = SaveStateManager.instance.IsElixirUnlocked(discoveredElixirs[(i + currentPage * amountPerPage)].elixirID);
                elixirMenuSlots[i].SetElixir(discoveredElixirs[(i + currentPage * amountPerPage)], isLocked);
            }

            pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
        }
    }

    /// <summary>
    /// The right trigger only reaches ConcoctElixir, which does nothing unless its own conditions
    /// hold.
    /// </summary>
    public override void OnRightTriggerPressed()
    {
        ConcoctElixir();
    }

    /// <summary>
    /// Acts only while newElixirMenu is open for a grid slot. All material requirements are checked
    /// before any are spent, so one shortfall leaves every amount untouched: needing 3 of a
    /// material while holding 2 shows a notification and returns.
    /// </summary>
    public void ConcoctElixir()
    {
        if (isNewElixirMenuActive && !isElixirSlotSelected)
        {
            //check if player has enough materials to concoct
            for (int j = 0; j < elixirMenuSlots[currentIndex].elixir.materialsNeededToConcoct.Count; j++)
            {
                if (SaveStateManager.instance.LoadMaterialAmount(elixirMenuSlots[currentIndex].elixir.materialsNeededToConcoct[j].materialInfo.materialID) < elixirMenuSlots[currentIndex].elixir.materialsNeededToConcoct[j].amount)
                {
                    //player doesn't have enough materials for it
                    if (isInsideCharacterSelectionScreen)
                    {
                        notificationPanel.ShowNotification(noMaterialsToConcoctNotification.GetLocalizedString(), true);
                    }
                    else
                    {
                        villageUIManager.ShowNotification(noMaterialsToConcoctNotification.GetLocalizedString(), true);
                    }
                    return;
                }
            }

            //update materials
            foreach (UpgradeMaterialInfo upgradeMaterial in elixirMenuSlots[currentIndex].elixir.materialsNeededToConcoct)
            {
                // Re-reads each saved amount and subtracts the requirement; with 5 held and 3
                // needed, 2 is saved.
                int newMaterialAmount = SaveStateManager.instance.LoadMaterialAmount(upgradeMaterial.materialInfo.materialID) - upgradeMaterial.amount;
                SaveStateManager.instance.SaveMaterialInfo(upgradeMaterial.materialInfo.materialID, newMaterialAmount);

                if (!isInsideCharacterSelectionScreen)
                {
                    villageUIManager.UpdateMaterialAmount(upgradeMaterial.materialInfo.materialID, newMaterialAmount);
                }
            }

            // The flag is cleared together with hiding the panel. After that, the slot is unlocked
            // both on screen and in the save.
            isNewElixirMenuActive = false;

            //close the menu
            newElixirMenu.HideUI();

            //unlock elixir
            elixirMenuSlots[currentIndex].Unlock();

            //unlock elixir in save system
            SaveStateManager.instance.UnlockElixir(elixirMenuSlots[currentIndex].elixir.elixirID);

            //play sound effect
            soundEffectsManager.PlaySound("event:/SFX/UI/Create_Elixir");
        }
    }

    /// <summary>
    /// Equips the highlighted grid elixir into the first empty unlocked equipped slot. Empty or
    /// locked grid slots are ignored silently, and an elixir already equipped in an unlocked slot
    /// produces a notification instead.
    /// </summary>
    public void AddElixirToSelectedElixirs()
    {
        //no item exists on that slot
        if (elixirMenuSlots[currentIndex].elixir == null)
        {
            return;
        }

        //Elixir is locked
        if (elixirMenuSlots[currentIndex].isLocked)
        {
            return;
        }

        bool isElixirAlreadyAdded = false;
        // Locked equipped slots are skipped, so an elixir sitting in a hidden slot does not count
        // as equipped.
        for (int i = 0; i < elixirSlots.Count; i++)
        {
            if (!elixirSlots[i].isLocked && elixirSlots[i].elixir != null)
            {
                if (elixirSlots[i].elixir.elixirID == elixirMenuSlots[currentIndex].elixir.elixirID)
                {
                    isElixirAlreadyAdded = true;
                }
            }
        }

        if (!isElixirAlreadyAdded)
        {
            bool isThereAnyAvailableIndex = false;
            //check if there's any available slot
            for(int i = 0; i < elixirSlots.Count; i++)
            {
                // Takes the lowest-indexed free unlocked slot. The break stops after one, so the
                // elixir is equipped only once.
                if (!elixirSlots[i].isLocked)
                {
                    if (elixirSlots[i].elixir == null)
                    {
                        isThereAnyAvailableIndex = true;
                        elixirSlots[i].SetElixir(elixirMenuSlots[currentIndex].elixir);
                        break;
                    }
                }
            }

            if (!isThereAnyAvailableIndex)
            {
                if (isInsideCharacterSelectionScreen)
                {
                    notificationPanel.ShowNotification(noAvailableSlotsNotification.GetLocalizedString(), true);
                }
                else
                {
                    villageUIManager.ShowNotification(noAvailableSlotsNotification.GetLocalizedString(), true);
                }
            }

            // The confirm sound plays whether or not a free slot was found.
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
        }
        else
        {
            if (isInsideCharacterSelectionScreen)
            {
                notificationPanel.ShowNotification(elixirAlreadySelectedNotification.GetLocalizedString(), true);
            }
            else
            {
                villageUIManager.ShowNotification(elixirAlreadySelectedNotification.GetLocalizedString(), true);
            }
        }
    }

    /// <summary>
    /// Acts only while focus is on the equipped slots. Afterwards the description is rebuilt from
    /// whatever the slot now holds.
    /// </summary>
    public void RemoveElixirFromSelectedElixirs()
    {
        if (isElixirSlotSelected)
        {
            if (elixirSlots[currentIndex].elixir != null)
            {
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");

                elixirSlots[currentIndex].RemoveElixir();
            }

            DefineElixirNameAndDescription(elixirSlots[currentIndex].elixir);
        }
    }

    /// <summary>
    /// Selects a grid slot directly by index, moving focus there from either area; empty slots are
    /// ignored. It also pins selectedItemPage to the visible page.
    /// </summary>
    public void SelectElixirMenuSlot(int index)
    {
        //no item exists on that slot
        if (elixirMenuSlots[index].elixir == null)
        {
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

        if (isElixirSlotSelected)
        {
            elixirSlots[currentIndex].RemoveSelection();
            elixirMenuSlots[index].SelectSlot();

            isElixirSlotSelected = false;
        }
        else
        {
            elixirMenuSlots[currentIndex].RemoveSelection();

            elixirMenuSlots[index].SelectSlot();
        }

        DefineElixirNameAndDescription(elixirMenuSlots[index].elixir);
        DefineNewElixirMenuStatus(elixirMenuSlots[index].elixir, elixirMenuSlots[index].isLocked);

        currentIndex = index;
        selectedItemPage = currentPage;

        confirmButtonText.text = selectLocalizedString.GetLocalizedString();
    }

    /// <summary>
    /// Selects an equipped slot directly by index; empty slots are ignored. Moving focus off the
    /// grid closes newElixirMenu.
    /// </summary>
    public void SelectElixirSlot(int index)
    {
        //no item exists on that slot
        if (elixirSlots[index].elixir == null)
        {
            return;
        }

        selectedElixirName.gameObject.SetActive(true);
        selectedElixirName.text = elixirSlots[index].elixir.elixirName.GetLocalizedString();

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

        if (isElixirSlotSelected)
        {
            elixirSlots[currentIndex].RemoveSelection();

            elixirSlots[index].SelectSlot();
        }
        else
        {
            elixirMenuSlots[currentIndex].RemoveSelection();

            elixirSlots[index].SelectSlot();

            isElixirSlotSelected = true;

            if (isNewElixirMenuActive)
            {
                newElixirMenu.HideUI();
                isNewElixirMenuActive = false;
            }
        }

        DefineElixirNameAndDescription(elixirSlots[index].elixir);

        currentIndex = index;
        selectedItemPage = currentPage;
        
        confirmButtonText.text = removeLocalizedString.GetLocalizedString();
    }

    /// <summary>
    /// A null elixir hides the name and destroys the skills panel. Otherwise the name is shown and
    /// a fresh instance of the elixir's skills prefab replaces any previous one, wired to the
    /// village UI's skills tooltip.
    /// </summary>
    private void DefineElixirNameAndDescription(Elixir elixir)
    {
        if (elixir == null)
        {
            selectedElixirName.gameObject.SetActive(false);
            selectedElixirName.text = "";

            if (elixirSkillsInfo != null)
            {
                Destroy(elixirSkillsInfo);
            }
        }
        else
        {
            selectedElixirName.gameObject.SetActive(true);
            selectedElixirName.text = elixir.elixirName.GetLocalizedString();

            if (elixirSkillsInfo != null)
            {
                Destroy(elixirSkillsInfo);
                elixirSkillsInfo = null;

                elixirSkillsInfo = Instantiate(elixir.elixirSkillsPrefab, elixirSkillsHolder.transform);
                elixirSkillsInfo.GetComponent<ElixirSkillInfoManager>().InitializeElixirSkillInfoManager(villageUIManager.elixirSkillsTooltip);
            }
            else
            {
                elixirSkillsInfo = Instantiate(elixir.elixirSkillsPrefab, elixirSkillsHolder.transform);
                elixirSkillsInfo.GetComponent<ElixirSkillInfoManager>().InitializeElixirSkillInfoManager(villageUIManager.elixirSkillsTooltip);
            }
        }
    }

    /// <summary>
    /// Shows newElixirMenu for a locked elixir and hides it otherwise. The flag and the panel are
    /// changed together, so they stay in step.
    /// </summary>
    private void DefineNewElixirMenuStatus(Elixir elixirInfo, bool isLocked)
    {
        if (elixirInfo == null)
        {
            if (isNewElixirMenuActive)
            {
                isNewElixirMenuActive = false;

                newElixirMenu.HideUI();
            }
        }
        else
        {
            if (isLocked)
            {
                // ShowUI runs on every locked highlight, not only when the panel was previously
                // closed.
                newElixirMenu.ShowUI(elixirInfo, true);

                isNewElixirMenuActive = true;
            }
            else
            {
                if (isNewElixirMenuActive)
                {
                    isNewElixirMenuActive = false;

                    newElixirMenu.HideUI();
                }
            }
        }
    }

    /// <summary>
    /// Linear search by elixirID, used by SetDiscoveredElixirs to skip elixirs already in the list.
    /// </summary>
    private bool IsElixirAlreadyAdded(int elixirID)
    {
        for (int i = 0; i < discoveredElixirs.Count; i++)
        {
            if (discoveredElixirs[i].elixirID == elixirID)
            {
                return true;
            }
        }

        return false;
    }
}
