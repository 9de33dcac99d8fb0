/*
 * Runs a menu where the player picks blessing statues. A paged gallery of discovered statues fills
 * galleryMenuSlots ten at a time. A row of display slots holds the chosen statues, limited to the
 * number the save has unlocked. A single currentIndex together with isDisplaySelected tracks which
 * side and which slot has focus; navigation, page and selection methods move the highlight,
 * refresh the name and description labels and, for a gallery statue still locked, show the
 * NewStatueMenu panel with its carving cost. InitializeBlessingSystemMenu must run before
 * navigation, and CloseMenu saves the display slots and passes their statues to
 * BlessingSystemManager.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.UIElements;

public class BlessingSystemMenu : BuildingSubMenu
{
    /// <summary>
    /// Gallery slots are reused on every page; SetInitialStatues and ShowNextPage index them up to
    /// amountPerPage, so the list needs at least that many entries.
    /// </summary>
    public List<GalleryMenuSlot> galleryMenuSlots = new List<GalleryMenuSlot>();
    /// <summary>
    /// Only the first amountOfDisplaysUnlocked display slots are enabled and reachable by left and
    /// right navigation.
    /// </summary>
    public List<BlessingSystemSlot> displaySlots = new List<BlessingSystemSlot>();

    /// <summary>
    /// When true, notifications go to notificationPanel, the base OpenMenu and CloseMenu are
    /// skipped, and spent materials are not pushed to the village UI.
    /// </summary>
    public bool isInsideCharacterSelectionScreen;

    public NotificationPanel notificationPanel;

    public NewStatueMenu newStatueMenu;

    public BlessingStatueDatabase blessingStatueDatabase;

    public SoundEffectsManager soundEffectsManager;

    // Page
    public TextMeshProUGUI pageNumberText;
    public GameObject turnPageRightButton;
    public GameObject turnPageLeftButton;
    /// <summary>
    /// Statues in the order they were appended; each page shows a slice of amountPerPage entries
    /// from this list.
    /// </summary>
    private List<BlessingStatue> discoveredBlessingStatues = new List<BlessingStatue>();
    /// <summary>
    /// Ceiling division of the discovered count by amountPerPage; it is 0 when nothing is
    /// discovered.
    /// </summary>
    private int pageAmount = 0;
    private int currentPage = 0;
    /// <summary>
    /// Page p shows list entries p*10 through p*10+9.
    /// </summary>
    int amountPerPage = 10;

    /// <summary>
    /// Points into displaySlots when isDisplaySelected is true, otherwise into galleryMenuSlots.
    /// </summary>
    private int currentIndex;

    /// <summary>
    /// The page on which the gallery selection was made; page turning highlights currentIndex only
    /// while currentPage equals this value.
    /// </summary>
    int selectedItemPage = 0;

    bool isDisplaySelected = false;
    /// <summary>
    /// Records whether the carving panel is shown, so hide calls run only once and confirm is
    /// refused while a locked statue is focused.
    /// </summary>
    bool isNewStatueMenuActive;

    public TextMeshProUGUI selectedStatueName;
    public TextMeshProUGUI selectedStatueDescription;

    public TextMeshProUGUI confirmButtonText;

    public GameObject turnPageLeftGamepadController;
    public GameObject turnPageRightGamepadController;

    public LocalizedString noMaterialsToScultNotification;
    public LocalizedString noAvailableSlotsNotification;
    public LocalizedString statueAlreadySelectedNotification;
    public LocalizedString sculptFirstNotification;
    public LocalizedString selectLocalizedString;
    public LocalizedString removeLocalizedString;


    /// <summary>
    /// Loaded from the save; it bounds display navigation and decides which display slots are
    /// enabled.
    /// </summary>
    int amountOfDisplaysUnlocked;

    bool isInitialized;

    /// <summary>
    /// Set by SetNewContentUnlocked and consumed by the next InitializeBlessingSystemMenu, which
    /// then reloads statues and display slots.
    /// </summary>
    bool newContentUnlocked;

    public override void InitializeSubMenu()
    {
        InitializeBlessingSystemMenu();
    }

    /// <summary>
    /// The first call loads everything and focuses gallery slot 0. Later calls do nothing unless
    /// new content was flagged; in that case they reload data without moving focus.
    /// </summary>
    public void InitializeBlessingSystemMenu()
    {
        if (isInitialized == false)
        {
            amountOfDisplaysUnlocked = SaveStateManager.instance.LoadAmountOfBlessingSystemSlotsUnlocked();


            // The statues must be collected before SetInitialStatues computes the page count from
            // them.
            SetDiscoveredStatues();
            SetInitialStatues();

            InitializeDisplaySlots();

            currentIndex = 0;

            // If no statue is discovered, slot 0 is still highlighted but holds null, so the
            // labels are hidden.
            galleryMenuSlots[0].SelectSlot();
            DefineStatueNameAndDescription(galleryMenuSlots[0].blessingStatue);

            isInitialized = true;
        }
        else
        {
            if (newContentUnlocked)
            {
                newContentUnlocked = false;

                amountOfDisplaysUnlocked = SaveStateManager.instance.LoadAmountOfBlessingSystemSlotsUnlocked();

                // SetDiscoveredStatues only appends statues not already listed, so reloading never
                // duplicates entries.
                SetDiscoveredStatues();
                SetInitialStatues();

                InitializeDisplaySlots();
            }
        }
    }

    public void SetNewContentUnlocked()
    {
        newContentUnlocked = true;
    }

    /// <summary>
    /// Passing true makes the panel jump straight to the end of its Hide animation.
    /// </summary>
    public override void CloseInnerMenu()
    {
        newStatueMenu.HideUI(true);
    }

    public override void OpenMenu()
    {
        // Inside the character selection screen the base open behaviour is skipped; only the
        // labels and the button text are refreshed.
        if (isInsideCharacterSelectionScreen == false)
        {
            base.OpenMenu();
        }

        if (isDisplaySelected)
        {
            DefineStatueNameAndDescription(displaySlots[currentIndex].blessingStatue);

            confirmButtonText.text = removeLocalizedString.GetLocalizedString();
        }
        else
        {
            DefineStatueNameAndDescription(galleryMenuSlots[currentIndex].blessingStatue);
            // Opening with gallery focus ties the current selection to the page now shown.
            selectedItemPage = currentPage;

            confirmButtonText.text = selectLocalizedString.GetLocalizedString();
        }
    }

    public override void PlayOpeningSound()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/Showroom_Open");
    }

    #region StatueSetup
    /// <summary>
    /// Appends each statue the save marks as discovered and that is not already in
    /// discoveredBlessingStatues, in database order.
    /// </summary>
    protected void SetDiscoveredStatues()
    {
        for (int i = 0; i < blessingStatueDatabase.blessingStatues.Count; i++)
        {
            if (SaveStateManager.instance.IsStatueDiscovered(blessingStatueDatabase.blessingStatues[i].blessingStatueID) && IsStatueAlreadyAdded(blessingStatueDatabase.blessingStatues[i].blessingStatueID) == false)
            {
                discoveredBlessingStatues.Add(blessingStatueDatabase.blessingStatues[i]);
            }
        }
    }

    protected void SetInitialStatues()
    {
        // Ceiling division example: 23 statues give (23 + 9) / 10 = 3 pages, 10 statues give 1
        // page, and 0 statues give 0 pages.
        pageAmount = (discoveredBlessingStatues.Count + amountPerPage - 1) / amountPerPage;

        // With several pages, page 0 is always full, so all ten slots get a statue and the arrows
        // and a counter such as "1/3" are shown.
        if (pageAmount > 1)
        {
            currentPage = 0;
            for (int i = 0; i < amountPerPage; i++)
            {
                galleryMenuSlots[i].SetStatue(discoveredBlessingStatues[i + (currentPage * amountPerPage)], SaveStateManager.instance.IsStatueUnlocked(discoveredBlessingStatues[i].blessingStatueID));
            }

            turnPageLeftButton.SetActive(true);
            turnPageRightButton.SetActive(true);

            pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
        }
        else
        {
            currentPage = 0;
            // With one page or none, the statues fill the first slots and the rest are cleared;
            // for example, 4 statues fill slots 0 to 3 and clear slot 4 onward. The arrows and the
            // counter are hidden.
            for (int i = 0; i < discoveredBlessingStatues.Count; i++)
            {
                galleryMenuSlots[i].SetStatue(discoveredBlessingStatues[i], SaveStateManager.instance.IsStatueUnlocked(discoveredBlessingStatues[i].blessingStatueID));
            }
            for (int i = discoveredBlessingStatues.Count - (currentPage * amountPerPage); i < galleryMenuSlots.Count; i++)
            {
                galleryMenuSlots[i].RemoveRecipe();
            }

            turnPageLeftButton.SetActive(false);
            turnPageRightButton.SetActive(false);

            pageNumberText.text = "";
        }
    }

    /// <summary>
    /// Each saved entry is an index into blessingStatueDatabase.blessingStatues, one per unlocked
    /// display, and -1 leaves that slot as it is. The saved list needs at least
    /// amountOfDisplaysUnlocked entries.
    /// </summary>
    protected void InitializeDisplaySlots()
    {
        List<int> selectedBlessingStatuesIndexes = SaveStateManager.instance.LoadSelectedBlessingStatues();
        for (int i = 0; i < amountOfDisplaysUnlocked; i++)
        {
            displaySlots[i].isLocked = false;
            displaySlots[i].gameObject.SetActive(true);
            if(selectedBlessingStatuesIndexes[i] != -1)
            {
                displaySlots[i].SetStatue(blessingStatueDatabase.blessingStatues[selectedBlessingStatuesIndexes[i]]);
            }
        }

        // Slots beyond the unlocked count are flagged locked and hidden;
        // AddStatuesToSelectedStatues and CloseMenu rely on that flag to skip them.
        for (int i = amountOfDisplaysUnlocked; i < displaySlots.Count; i++)
        {
            displaySlots[i].isLocked = true;
            displaySlots[i].gameObject.SetActive(false);
        }
    }
    #endregion


    /// <summary>
    /// With a display slot focused, confirm removes its statue. With a locked gallery statue
    /// focused, it asks the player to sculpt first. Otherwise it adds the focused gallery statue to
    /// the displays.
    /// </summary>
    public override void OnSelectUI()
    {
        if (isDisplaySelected)
        {
            RemoveStatueFromSelectedStatues();
        }
        else if (isNewStatueMenuActive)
        {
            if (isInsideCharacterSelectionScreen)
            {
                notificationPanel.ShowNotification(sculptFirstNotification.GetLocalizedString(), true);
            }
            else
            {
                villageManager.ShowNotification(sculptFirstNotification.GetLocalizedString(), true);
            }
        }
        else
        {
            AddStatuesToSelectedStatues();
        }
    }

    public override void OnGoBack()
    {
        if (isNewStatueMenuActive)
        {
            newStatueMenu.HideUI();
            isNewStatueMenuActive = false;
        }

        // Inside the character selection screen, going back closes the menu, which also saves the
        // selection; elsewhere the menu plays Hide and the village hides the building upgrade UI.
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

    public override void CloseMenu()
    {
        // Loading first means the saved state and the statues passed on reflect the loaded display
        // slots, even if the menu was never opened.
        if (isInitialized == false)
        {
            InitializeBlessingSystemMenu();
        }

        SaveStateManager.instance.SaveSelectedBlessingStatuesState(displaySlots);

        List<BlessingStatue> displayedBlessingStatues = new List<BlessingStatue>();

        // Only unlocked display slots that hold a statue count as active blessings.
        for (int i = 0; i < displaySlots.Count; i++)
        {
            if (displaySlots[i].isLocked == false && displaySlots[i].blessingStatue != null)
            {
                displayedBlessingStatues.Add(displaySlots[i].blessingStatue);
            }
        }

        BlessingSystemManager.instance.SetCurrentStatues(displayedBlessingStatues);

        if(!isInsideCharacterSelectionScreen)
        {
            base.CloseMenu();
        }

        if (isNewStatueMenuActive)
        {
            newStatueMenu.HideUI();
            isNewStatueMenuActive = false;
        }
    }

    #region Navigation
    /// <summary>
    /// Left and right wrap around: in the gallery over every slot, empty ones included, and among
    /// displays over the unlocked ones only. For example, left from display 0 with 3 unlocked goes
    /// to display 2.
    /// </summary>
    public override void MoveSelectorLeft()
    {
        if (isDisplaySelected == false)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");
            galleryMenuSlots[currentIndex].RemoveSelection();

            currentIndex--;
            if (currentIndex < 0)
            {
                currentIndex = galleryMenuSlots.Count - 1;
            }
            galleryMenuSlots[currentIndex].SelectSlot();

            DefineStatueNameAndDescription(galleryMenuSlots[currentIndex].blessingStatue);
            DefineNewStatueMenuStatus(galleryMenuSlots[currentIndex].blessingStatue, galleryMenuSlots[currentIndex].isLocked);

            confirmButtonText.text = selectLocalizedString.GetLocalizedString();
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");
            displaySlots[currentIndex].RemoveSelection();

            currentIndex--;
            if (currentIndex < 0)
            {
                currentIndex = amountOfDisplaysUnlocked - 1;
            }
            displaySlots[currentIndex].SelectSlot();

            DefineStatueNameAndDescription(displaySlots[currentIndex].blessingStatue);

            confirmButtonText.text = removeLocalizedString.GetLocalizedString();
        }
    }

    public override void MoveSelectorRight()
    {
        if (isDisplaySelected == false)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");
            galleryMenuSlots[currentIndex].RemoveSelection();

            currentIndex++;
            if (currentIndex >= galleryMenuSlots.Count)
            {
                currentIndex = 0;
            }
            galleryMenuSlots[currentIndex].SelectSlot();

            DefineStatueNameAndDescription(galleryMenuSlots[currentIndex].blessingStatue);
            DefineNewStatueMenuStatus(galleryMenuSlots[currentIndex].blessingStatue, galleryMenuSlots[currentIndex].isLocked);

            confirmButtonText.text = selectLocalizedString.GetLocalizedString();
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");
            displaySlots[currentIndex].RemoveSelection();

            currentIndex++;
            if (currentIndex >= amountOfDisplaysUnlocked)
            {
                currentIndex = 0;
            }
            displaySlots[currentIndex].SelectSlot();

            DefineStatueNameAndDescription(displaySlots[currentIndex].blessingStatue);

            confirmButtonText.text = removeLocalizedString.GetLocalizedString();
        }
    }

    /// <summary>
    /// Up and down move by 5 in the gallery, and leaving its range moves focus to display 0. For
    /// example, index 7 goes up to 2, and index 2 goes up to -3, which lands on display 0.
    /// </summary>
    public override void MoveSelectorUp()
    {
        if (isDisplaySelected == false)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

            int lastIndex = currentIndex;

            currentIndex -= 5;
            
            if (currentIndex < 0)
            {
                isDisplaySelected = true;
                galleryMenuSlots[lastIndex].RemoveSelection();

                currentIndex = 0;
                displaySlots[currentIndex].SelectSlot();

                DefineStatueNameAndDescription(displaySlots[currentIndex].blessingStatue);
                // The carving panel belongs to gallery statues, so it is hidden when focus moves
                // to the displays.
                if (isNewStatueMenuActive)
                {
                    newStatueMenu.HideUI();
                    isNewStatueMenuActive = false;
                }

                confirmButtonText.text = removeLocalizedString.GetLocalizedString();
            }
            else
            {
                galleryMenuSlots[lastIndex].RemoveSelection();

                galleryMenuSlots[currentIndex].SelectSlot();

                DefineStatueNameAndDescription(galleryMenuSlots[currentIndex].blessingStatue);
                DefineNewStatueMenuStatus(galleryMenuSlots[currentIndex].blessingStatue, galleryMenuSlots[currentIndex].isLocked);

                confirmButtonText.text = selectLocalizedString.GetLocalizedString();
            }
        }
        else
        {
            // From the displays, up always lands on gallery slot 5, whichever display was focused.
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");
            isDisplaySelected = false;
            displaySlots[currentIndex].RemoveSelection();

            currentIndex = 5;

            galleryMenuSlots[currentIndex].SelectSlot();

            DefineStatueNameAndDescription(galleryMenuSlots[currentIndex].blessingStatue);
            DefineNewStatueMenuStatus(galleryMenuSlots[currentIndex].blessingStatue, galleryMenuSlots[currentIndex].isLocked);

            confirmButtonText.text = selectLocalizedString.GetLocalizedString();
        }
    }

    public override void MoveSelectorDown()
    {
        if (isDisplaySelected == false)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");
            int lastIndex = currentIndex;

            // With ten gallery slots, index 3 goes down to 8, while 8 goes down to 13, which is
            // past the end, so focus moves to display 0.
            currentIndex += 5;

            if (currentIndex >= galleryMenuSlots.Count)
            {
                galleryMenuSlots[lastIndex].RemoveSelection();
                isDisplaySelected = true;
                currentIndex = 0;
                displaySlots[currentIndex].SelectSlot();

                DefineStatueNameAndDescription(displaySlots[currentIndex].blessingStatue);
                if (isNewStatueMenuActive)
                {
                    newStatueMenu.HideUI();
                    isNewStatueMenuActive = false;
                }

                confirmButtonText.text = removeLocalizedString.GetLocalizedString();
            }
            else
            {
                galleryMenuSlots[lastIndex].RemoveSelection();

                galleryMenuSlots[currentIndex].SelectSlot();

                DefineStatueNameAndDescription(galleryMenuSlots[currentIndex].blessingStatue);
                DefineNewStatueMenuStatus(galleryMenuSlots[currentIndex].blessingStatue, galleryMenuSlots[currentIndex].isLocked);

                confirmButtonText.text = selectLocalizedString.GetLocalizedString();
            }
        }
        else
        {
            // From the displays, down always lands on gallery slot 0.
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");
            isDisplaySelected = false;
            displaySlots[currentIndex].RemoveSelection();

            currentIndex = 0;

            galleryMenuSlots[currentIndex].SelectSlot();

            DefineStatueNameAndDescription(galleryMenuSlots[currentIndex].blessingStatue);
            DefineNewStatueMenuStatus(galleryMenuSlots[currentIndex].blessingStatue, galleryMenuSlots[currentIndex].isLocked);

            confirmButtonText.text = selectLocalizedString.GetLocalizedString();
        }
    }
    #endregion

    #region Activation
    /// <summary>
    /// Restores the highlight, the labels and the carving panel for the current focus when the sub
    /// menu becomes active.
    /// </summary>
    public override void ActivateSubMenu()
    {
        if (isDisplaySelected == false)
        {
            galleryMenuSlots[currentIndex].SelectSlot();
            DefineStatueNameAndDescription(galleryMenuSlots[currentIndex].blessingStatue);
            DefineNewStatueMenuStatus(galleryMenuSlots[currentIndex].blessingStatue, galleryMenuSlots[currentIndex].isLocked);
        }
        else
        {
            displaySlots[currentIndex].SelectSlot();
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/Showroom_Open");
    }

    /// <summary>
    /// Clears the highlight and hides the carving panel so nothing stays shown while the sub menu
    /// is inactive.
    /// </summary>
    public override void DeactivateSubMenu()
    {
        if (isDisplaySelected)
        {
            displaySlots[currentIndex].RemoveSelection();
        }
        else
        {
            galleryMenuSlots[currentIndex].RemoveSelection();
            if (isNewStatueMenuActive)
            {
                newStatueMenu.HideUI();
                isNewStatueMenuActive = false;
            }
        }
    }
    #endregion

    #region Page Turning
    /// <summary>
    /// Once another page is shown, currentIndex is highlighted only on selectedItemPage; on other
    /// pages null is passed so the carving panel is hidden.
    /// </summary>
    public override void TurnPageRight()
    {
        ShowNextPage();

        if (isDisplaySelected)
        {
            if (currentPage == selectedItemPage)
            {
                displaySlots[currentIndex].SelectSlot();
            }
            else
            {
                displaySlots[currentIndex].RemoveSelection();
            }
        }
        else
        {
            if (currentPage == selectedItemPage)
            {
                galleryMenuSlots[currentIndex].SelectSlot();
            }
            else
            {
                galleryMenuSlots[currentIndex].RemoveSelection();
            }
            DefineNewStatueMenuStatus(currentPage == selectedItemPage ? galleryMenuSlots[currentIndex].blessingStatue : null, galleryMenuSlots[currentIndex].isLocked);
        }
    }
    public override void TurnPageLeft()
    {
        ShowPreviousPage();
        if (isDisplaySelected)
        {
            if (currentPage == selectedItemPage)
            {
                displaySlots[currentIndex].SelectSlot();
            }
            else
            {
                displaySlots[currentIndex].RemoveSelection();
            }
        }
        else
        {
            if (currentPage == selectedItemPage)
            {
                galleryMenuSlots[currentIndex].SelectSlot();
            }
            else
            {
                galleryMenuSlots[currentIndex].RemoveSelection();
            }
            DefineNewStatueMenuStatus(currentPage == selectedItemPage ? galleryMenuSlots[currentIndex].blessingStatue : null, galleryMenuSlots[currentIndex].isLocked);
        }
    }

    /// <summary>
    /// Moves forward without wrapping, and the last page is filled only partly. With 23 statues,
    /// moving to page 2 fills slots 0 to 2 with entries 20 to 22 and clears slot 3 onward.
    /// </summary>
    void ShowNextPage()
    {
        if (pageAmount <= 1)
        {
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");

        currentPage++;
        // Reaching or passing the last page index clamps to pageAmount - 1 and fills only the
        // remainder.
        if (currentPage >= (pageAmount - 1))
        {
            currentPage = pageAmount - 1;

            for (int i = 0; i < discoveredBlessingStatues.Count - (currentPage * amountPerPage); i++)
            {
                bool isParticleUnlocked = SaveStateManager.instance.IsStatueUnlocked(discoveredBlessingStatues[i + (currentPage * amountPerPage)].blessingStatueID);

                galleryMenuSlots[i].SetStatue(discoveredBlessingStatues[i + (currentPage * amountPerPage)], isParticleUnlocked);
            }
            for (int i = discoveredBlessingStatues.Count - (currentPage * amountPerPage); i < galleryMenuSlots.Count; i++)
            {
                galleryMenuSlots[i].RemoveRecipe();
            }
        }
        else
        {
            // Middle pages are always full, so all ten slots get statues.
            for (int i = 0; i < amountPerPage; i++)
            {
                bool isParticleUnlocked = SaveStateManager.instance.IsStatueUnlocked(discoveredBlessingStatues[i + (currentPage * amountPerPage)].blessingStatueID);

                galleryMenuSlots[i].SetStatue(discoveredBlessingStatues[i + (currentPage * amountPerPage)], isParticleUnlocked);
            }
        }

        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
    }

    /// <summary>
    /// Moves back without wrapping and stops at page 0; every earlier page is full, so all ten
    /// slots are refilled.
    /// </summary>
    void ShowPreviousPage()
    {
        if (pageAmount <= 1)
        {
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");

        currentPage--;
        if (currentPage < 0)
        {
            currentPage = 0;
        }
        for (int i = 0; i < amountPerPage; i++)
        {
            bool isParticleUnlocked = SaveStateManager.instance.IsStatueUnlocked(discoveredBlessingStatues[i + (currentPage * amountPerPage)].blessingStatueID);

            galleryMenuSlots[i].SetStatue(discoveredBlessingStatues[i + (currentPage * amountPerPage)], isParticleUnlocked);
        }

        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
    }
    #endregion

    public override void OnRightTriggerPressed()
    {
        SculptStatue();
    }

    /// <summary>
    /// Works only while the carving panel is open for a gallery statue. Every cost is checked
    /// before any material is spent, so a shortfall in one material leaves all counts unchanged.
    /// </summary>
    public void SculptStatue()
    {
        if (isNewStatueMenuActive && isDisplaySelected == false)
        {
            for (int i = 0; i < galleryMenuSlots[currentIndex].blessingStatue.materialsNeededToCarve.Count; i++)
            {
                if (SaveStateManager.instance.LoadMaterialAmount(galleryMenuSlots[currentIndex].blessingStatue.materialsNeededToCarve[i].materialInfo.materialID) < galleryMenuSlots[currentIndex].blessingStatue.materialsNeededToCarve[i].amount)
                {
                    if (isInsideCharacterSelectionScreen)
                    {
                        notificationPanel.ShowNotification(noMaterialsToScultNotification.GetLocalizedString(), true);
                    }
                    else
                    {
                        villageUIManager.ShowNotification(noMaterialsToScultNotification.GetLocalizedString(), true);
                    }
                    return;
                }
            }

            foreach (UpgradeMaterialInfo materialInfo in galleryMenuSlots[currentIndex].blessingStatue.materialsNeededToCarve)
            {
                // For example, 12 owned and 5 needed saves 7.
                int newMaterialAmount = SaveStateManager.instance.LoadMaterialAmount(materialInfo.materialInfo.materialID) - materialInfo.amount;
                SaveStateManager.instance.SaveMaterialInfo(materialInfo.materialInfo.materialID, newMaterialAmount);
                if (isInsideCharacterSelectionScreen == false)
                {
                    villageUIManager.UpdateMaterialAmount(materialInfo.materialInfo.materialID, newMaterialAmount);
                }
            }

            isNewStatueMenuActive = false;
            newStatueMenu.HideUI();

            // Both the slot and the save are unlocked, so the statue stays sculpted when pages are
            // redrawn.
            galleryMenuSlots[currentIndex].Unlock();

            SaveStateManager.instance.UnlockStatue(galleryMenuSlots[currentIndex].blessingStatue.blessingStatueID);

            soundEffectsManager.PlaySound("event:/SFX/UI/Sculpt");
        }
    }

    #region Add/Remove Statues
    /// <summary>
    /// Ignores empty and still-locked gallery slots. A statue already held by an unlocked display
    /// is rejected by ID. Otherwise the statue goes into the first unlocked empty display, with a
    /// notification if none is free.
    /// </summary>
    public void AddStatuesToSelectedStatues()
    {
        if (galleryMenuSlots[currentIndex].blessingStatue == null)
        {
            return;
        }
        if (galleryMenuSlots[currentIndex].isLocked)
        {
            return;
        }

        //check if already there
        bool alreadyInList = false;
        for (int i = 0; i < displaySlots.Count; i++)
        {
            if (displaySlots[i].isLocked == false && displaySlots[i].blessingStatue != null && displaySlots[i].blessingStatue.blessingStatueID == galleryMenuSlots[currentIndex].blessingStatue.blessingStatueID)
            {
                alreadyInList = true;
            }
        }
        if (alreadyInList == false)
        {
            bool hasSlotBeenFoundToPutItem = false;
            for (int i = 0; i < displaySlots.Count; i++)
            {
                if (displaySlots[i].isLocked == false && displaySlots[i].blessingStatue == null)
                {
                    displaySlots[i].SetStatue(galleryMenuSlots[currentIndex].blessingStatue);
                    hasSlotBeenFoundToPutItem = true;
                    break;
                }
            }

            if (hasSlotBeenFoundToPutItem == false)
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
            // The confirm sound plays after the slot search whether or not a free slot was found.
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
        }
        else
        {
            if (isInsideCharacterSelectionScreen)
            {
                notificationPanel.ShowNotification(statueAlreadySelectedNotification.GetLocalizedString(), true);
            }
            else
            {
                villageUIManager.ShowNotification(statueAlreadySelectedNotification.GetLocalizedString(), true);
            }
        }
    }

    public void RemoveStatueFromSelectedStatues()
    {
        if (isDisplaySelected)
        {
            if (displaySlots[currentIndex].blessingStatue != null)
            {
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");
                // After clearing, the slot holds null, so the label refresh below hides the name
                // and description.
                displaySlots[currentIndex].RemoveRecipe();
            }
            DefineStatueNameAndDescription(displaySlots[currentIndex].blessingStatue);
        }
    }
    #endregion

    /// <summary>
    /// Focuses a gallery slot by index, ignoring empty ones, and records the current page as the
    /// selection page.
    /// </summary>
    public void SelectGallerySlot(int index)
    {
        if (galleryMenuSlots[index].blessingStatue == null)
        {
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

        if (isDisplaySelected)
        {
            displaySlots[currentIndex].RemoveSelection();
            galleryMenuSlots[index].SelectSlot();
            isDisplaySelected = false;
        }
        else
        {
            galleryMenuSlots[currentIndex].RemoveSelection();
            galleryMenuSlots[index].SelectSlot();
        }

        DefineStatueNameAndDescription(galleryMenuSlots[index].blessingStatue);
        DefineNewStatueMenuStatus(galleryMenuSlots[index].blessingStatue, galleryMenuSlots[index].isLocked);

        currentIndex = index;
        selectedItemPage = currentPage;

        confirmButtonText.text = selectLocalizedString.GetLocalizedString();
    }

    /// <summary>
    /// Focuses a display slot by index, ignoring empty ones; it moves focus off the gallery and
    /// hides the carving panel if needed.
    /// </summary>
    public void SelectDisplaySlot(int index)
    {
        if (displaySlots[index].blessingStatue == null)
        {
            return;
        }

        selectedStatueName.gameObject.SetActive(true);
        selectedStatueName.text = displaySlots[index].blessingStatue.localizedStatueName.GetLocalizedString();

        selectedStatueDescription.gameObject.SetActive(true);
        selectedStatueDescription.text = displaySlots[index].blessingStatue.localizedStatueDescription.GetLocalizedString();

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

        if (isDisplaySelected)
        {
            displaySlots[currentIndex].RemoveSelection();
            displaySlots[index].SelectSlot();
        }
        else
        {
            galleryMenuSlots[currentIndex].RemoveSelection();
            displaySlots[index].SelectSlot();
            isDisplaySelected = true;

            if (isNewStatueMenuActive)
            {
                newStatueMenu.HideUI();
                isNewStatueMenuActive = false;
            }
            isNewStatueMenuActive = false;
        }

        currentIndex = index;
        selectedItemPage = currentPage;

        DefineStatueNameAndDescription(displaySlots[index].blessingStatue);

        confirmButtonText.text = removeLocalizedString.GetLocalizedString();
    }

    /// <summary>
    /// A null statue hides both labels and clears their text.
    /// </summary>
    void DefineStatueNameAndDescription(BlessingStatue statue)
    {
        if (statue == null)
        {
            selectedStatueName.gameObject.SetActive(false);
            selectedStatueName.text = "";

            selectedStatueDescription.gameObject.SetActive(false);
            selectedStatueDescription.text = "";
        }
        else
        {
            selectedStatueName.gameObject.SetActive(true);
            selectedStatueName.text = statue.localizedStatueName.GetLocalizedString();

            selectedStatueDescription.gameObject.SetActive(true);
            selectedStatueDescription.text = statue.localizedStatueDescription.GetLocalizedString();
        }
    }

    /// <summary>
    /// Shows the carving panel for a locked statue. For a null or unlocked statue it hides the
    /// panel only if it is shown, so Hide is not replayed.
    /// </summary>
    void DefineNewStatueMenuStatus(BlessingStatue statue, bool isLocked)
    {
        if (statue == null)
        {
            if (isNewStatueMenuActive)
            {
                isNewStatueMenuActive = false;
                newStatueMenu.HideUI();
            }
        }
        else
        {
            if (isLocked)
            {
                newStatueMenu.ShowUI(statue);
                isNewStatueMenuActive = true;
            }
            else
            {
                if (isNewStatueMenuActive)
                {
                    isNewStatueMenuActive = false;
                    newStatueMenu.HideUI();
                }
            }
        }
    }

    /// <summary>
    /// A linear search by statue ID that keeps discoveredBlessingStatues free of duplicates.
    /// </summary>
    bool IsStatueAlreadyAdded(int statueID)
    {
        for (int i = 0; i < discoveredBlessingStatues.Count; i++)
        {
            if(discoveredBlessingStatues[i].blessingStatueID == statueID)
            {
                return true;
            }
        }
        return false;
    }
}
