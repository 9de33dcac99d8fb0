/*
 * Drives the kitchen screen: a paged grid of discovered recipes above a row of plate slots that
 * hold the recipes chosen to serve. Initialization reads discovered and unlocked recipes and saved
 * plate choices from SaveStateManager, fills the grid page by page and shows only the unlocked
 * plates. One cursor, currentIndex, moves through either the grid or the plates depending on
 * isPlateSelected, and each move refreshes the name, description and confirm label. Picking a
 * locked recipe opens NewRecipeMenu with its cost, cooking spends materials to unlock it, and
 * plate choices are written back to the save in CloseMenu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using TMPro;

/// <summary>
/// Works either in the village building UI or in the character selection screen;
/// isInsideCharacterSelectionScreen chooses between notificationPanel and the village notifiers and
/// skips the base open and close behaviour.
/// </summary>
public class FoodSystemMenu : BuildingSubMenu
{
    /// <summary>
    /// Grid cells for one page; there must be at least amountPerPage of them, because page fills
    /// write slots 0 to 9 directly.
    /// </summary>
    public List<KitchenMenuSlot> kitchenMenuSlots = new List<KitchenMenuSlot>();
    /// <summary>
    /// Plate slots in display order; only the first amountOfPlatesUnlocked are shown and usable.
    /// </summary>
    public List<FoodSystemSlot> plateSlots = new List<FoodSystemSlot>();

    public bool isInsideCharacterSelectionScreen;

    public NotificationPanel notificationPanel;
    public NewRecipeMenu newRecipeMenu;
    public FoodRecipeDatabase foodRecipeDatabase;
    public SoundEffectsManager soundEffectsManager;

    public TextMeshProUGUI pageNumberText;
    public GameObject turnPageRightButton;
    public GameObject turnPageLeftButton;

    public TextMeshProUGUI selectedFoodRecipeName;
    public TextMeshProUGUI selectedFoodRecipeDescription;

    public TextMeshProUGUI confirmButtonText;

    public GameObject turnPageLeftGamepadController;
    public GameObject turnPageRightGamepadController;

    public LocalizedString noMaterialsToCookNotification;
    public LocalizedString noAvailableSlotsNotification;
    public LocalizedString recipeAlreadySelectedNotification;
    public LocalizedString cookFirstNotification;

    public LocalizedString selectLocalizedString;
    public LocalizedString removeLocalizedString;

    /// <summary>
    /// Discovered recipes in database order, with later discoveries appended at the end; grid page
    /// p shows entries p*10 to p*10+9. The list is only ever extended.
    /// </summary>
    private List<FoodRecipe> discoveredFoodRecipes = new List<FoodRecipe>();

    private int amountPerPage = 10; //Sends 10 recipes to the screen per page.
    /// <summary>
    /// Page count rounded up; 0 when nothing is discovered, and the paging buttons are only shown
    /// when it is above 1.
    /// </summary>
    private int pageAmount;
    private int currentPage;

    /// <summary>
    /// Cursor shared by both rows: it indexes kitchenMenuSlots while isPlateSelected is false and
    /// plateSlots while it is true, so every switch between rows resets it.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Page the highlighted grid item belongs to; page turns re-highlight the cursor slot only when
    /// they land back on this page.
    /// </summary>
    private int selectedItemPage;
    private bool isPlateSelected;
    /// <summary>
    /// True while NewRecipeMenu shows a locked recipe's cost; CookRecipe only works in this state,
    /// and OnSelectUI shows the cook-first notice instead of adding the recipe.
    /// </summary>
    public bool isNewRecipeMenuActive;

    /// <summary>
    /// Plate count loaded from the save; also the wrap bound for horizontal moves on the plate row.
    /// </summary>
    private int amountOfPlatesUnlocked;

    private bool isInitialized;
    /// <summary>
    /// Set by SetNewContentUnlocked so the next initialization rebuilds recipes and plates instead
    /// of doing nothing.
    /// </summary>
    private bool newContentUnlocked;

    public override void InitializeSubMenu()
    {
        InitializeFoodSystemMenu();
    }

    /// <summary>
    /// The first call builds everything and highlights grid slot 0; later calls do nothing unless
    /// SetNewContentUnlocked was called, in which case recipes, pages and plates are rebuilt
    /// without moving the cursor.
    /// </summary>
    public void InitializeFoodSystemMenu()
    {
        if (!isInitialized)
        {
            amountOfPlatesUnlocked = SaveStateManager.instance.LoadAmountOfFoodSystemSlotsUnlocked();

            // Order matters: the page count is computed from the discovered list, so the list must
            // be filled first.
            SetDiscoveredFoodRecipes();
            SetInitialFoodRecipes();
            InitializePlateSlots();

            currentIndex = 0;
            // Slot 0 is highlighted even when nothing is discovered; its null recipe then just
            // hides the name and description.
            kitchenMenuSlots[0].SelectSlot();
            DefineFoodRecipeNameAndDescription(kitchenMenuSlots[0].foodRecipe);

            isInitialized = true;
        }
        else if(newContentUnlocked)
        {
            newContentUnlocked = false;

            amountOfPlatesUnlocked = SaveStateManager.instance.LoadAmountOfFoodSystemSlotsUnlocked();

            SetDiscoveredFoodRecipes();
            // A rebuild returns the grid to page 0, while currentIndex and selectedItemPage keep
            // their values.
            SetInitialFoodRecipes();
            InitializePlateSlots();
        }
    }

    public void SetNewContentUnlocked()
    {
        newContentUnlocked = true;
    }

    /// <summary>
    /// Passing true jumps the panel's Hide animation to its end, so it vanishes without a
    /// transition.
    /// </summary>
    public override void CloseInnerMenu()
    {
        newRecipeMenu.HideUI(true);
    }

    /// <summary>
    /// Restores the description and confirm label for the current cursor position; in the character
    /// selection screen the base opening is skipped.
    /// </summary>
    public override void OpenMenu()
    {
        if(!isInsideCharacterSelectionScreen)
        {
            base.OpenMenu();
        }

        if (isPlateSelected)
        {
            DefineFoodRecipeNameAndDescription(plateSlots[currentIndex].foodRecipe);

            confirmButtonText.text = removeLocalizedString.GetLocalizedString();
        }
        else
        {
            DefineFoodRecipeNameAndDescription(kitchenMenuSlots[currentIndex].foodRecipe);

            // Opening treats the current page as the selection's page, so later page turns compare
            // against it.
            selectedItemPage = currentPage;

            confirmButtonText.text = selectLocalizedString.GetLocalizedString();
        }
    }

    public override void PlayOpeningSound()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/Kitchen_Open");
    }

    /// <summary>
    /// Walks the whole database and appends each recipe the save marks as discovered and not yet in
    /// the list, so repeated calls only add new discoveries at the end.
    /// </summary>
    protected void SetDiscoveredFoodRecipes()
    {
        for (int i = 0; i < foodRecipeDatabase.foodRecipes.Count; i++)
        {
            if (SaveStateManager.instance.IsRecipeDiscovered(foodRecipeDatabase.foodRecipes[i].foodRecipeID)
                && !IsRecipeAlreadyAdded(foodRecipeDatabase.foodRecipes[i].foodRecipeID))
            {
                discoveredFoodRecipes.Add(foodRecipeDatabase.foodRecipes[i]);
            }
        }
    }

    protected void SetInitialFoodRecipes()
    {
        // Integer ceiling division: 23 recipes give (23 + 9) / 10 = 3 pages, 10 give 1, and 0 give
        // 0.
        pageAmount = (discoveredFoodRecipes.Count + amountPerPage - 1) / amountPerPage;
        // With several pages the first page is always full, so all ten grid slots get a recipe.
        if (pageAmount > 1)
        {
            currentPage = 0;
            for (int i = 0; i < amountPerPage; i++)
            {
                kitchenMenuSlots[i].SetRecipe(discoveredFoodRecipes[i + currentPage * amountPerPage], 
                    SaveStateManager.instance.IsRecipeUnlocked(discoveredFoodRecipes[i].foodRecipeID));
            }
            turnPageLeftButton.SetActive(true);
            turnPageRightButton.SetActive(true);
            pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
        }
        else
        {
            currentPage = 0;
            for (int i = 0; i < discoveredFoodRecipes.Count; i++)
            {
                kitchenMenuSlots[i].SetRecipe(discoveredFoodRecipes[i], 
                    SaveStateManager.instance.IsRecipeUnlocked(discoveredFoodRecipes[i].foodRecipeID));
            }
            // Clears the grid slots past the last recipe: with 4 recipes, slots 4 onward are
            // emptied, and with none every slot is cleared.
            for (int i = discoveredFoodRecipes.Count - currentPage * amountPerPage; i < kitchenMenuSlots.Count; i++)
            {
                kitchenMenuSlots[i].RemoveRecipe();
            }
            turnPageLeftButton.SetActive(false);
            turnPageRightButton.SetActive(false);
            pageNumberText.text = "";
        }
    }

    /// <summary>
    /// Saved choices are indexes into foodRecipeDatabase.foodRecipes, with -1 for an empty plate;
    /// the list needs at least amountOfPlatesUnlocked entries.
    /// </summary>
    protected void InitializePlateSlots()
    {
        List<int> savedRecipes = SaveStateManager.instance.LoadSelectedFoodRecipes();

        for(int i = 0; i < amountOfPlatesUnlocked; i++)
        {
            plateSlots[i].isLocked = false;
            plateSlots[i].gameObject.SetActive(true);
            // An empty saved entry leaves the plate untouched, so a rebuild keeps any recipe
            // already on it.
            if(savedRecipes[i] != -1)
            {
                plateSlots[i].SetFoodRecipe(foodRecipeDatabase.foodRecipes[savedRecipes[i]]);
            }
        }

        // Locked plates are hidden and are skipped by AddFoodToSelectedRecipes.
        for(int i = amountOfPlatesUnlocked; i < plateSlots.Count; i++)
        {
            plateSlots[i].isLocked = true;
            plateSlots[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// On the plate row, confirm removes that plate's recipe. On the grid it adds the highlighted
    /// recipe, unless the cost panel for a locked recipe is open, where the recipe must be cooked
    /// first.
    /// </summary>
    public override void OnSelectUI()
    {
        if(isPlateSelected)
        {
            RemoveFoodFromSelectedRecipes();
        }
        else
        {
            if(!isNewRecipeMenuActive)
                AddFoodToSelectedRecipes();
            else
            {
                if (isInsideCharacterSelectionScreen)
                    notificationPanel.ShowNotification(cookFirstNotification.GetLocalizedString(), true);
                else
                    villageManager.ShowNotification(cookFirstNotification.GetLocalizedString(), true);
            }
        }
    }

    /// <summary>
    /// Closes the cost panel first. In the character selection screen it then closes the menu;
    /// otherwise it hides this submenu and the building upgrade UI.
    /// </summary>
    public override void OnGoBack()
    {
        if (isNewRecipeMenuActive)
        {
            newRecipeMenu.HideUI();
            isNewRecipeMenuActive = false;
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
    /// Initializes first if needed, so the plate states written to the save reflect the loaded
    /// choices even when the menu was never opened. Base closing is skipped in the character
    /// selection screen.
    /// </summary>
    public override void CloseMenu()
    {
        if (!isInitialized)
            InitializeFoodSystemMenu();

        SaveStateManager.instance.SaveSelectedFoodRecipesState(plateSlots);

        if (!isInsideCharacterSelectionScreen)
        {
            base.CloseMenu();
        }

        if (isNewRecipeMenuActive)
        {
            newRecipeMenu.HideUI();
            isNewRecipeMenuActive = false;
        }
    }

    /// <summary>
    /// Horizontal moves wrap within the current row: on the grid over all kitchen slots, on the
    /// plates only over the unlocked ones. Moving left from slot 0 lands on the last slot.
    /// </summary>
    public override void MoveSelectorLeft()
    {
        if (!isPlateSelected)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

            kitchenMenuSlots[currentIndex].RemoveSelection();

            currentIndex--;
            if (currentIndex < 0)
                currentIndex = kitchenMenuSlots.Count - 1;

            kitchenMenuSlots[currentIndex].SelectSlot();
            DefineFoodRecipeNameAndDescription(kitchenMenuSlots[currentIndex].foodRecipe);
            // Landing on a locked recipe opens its cost panel; landing on an unlocked or empty
            // slot closes it.
            DefineNewRecipeMenuStatus(kitchenMenuSlots[currentIndex].foodRecipe, kitchenMenuSlots[currentIndex].isLocked);

            confirmButtonText.text = selectLocalizedString.GetLocalizedString();
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

            plateSlots[currentIndex].RemoveSelection();

            currentIndex--;
            // Wraps to the last unlocked plate, e.g. 2 with three plates, so hidden locked plates
            // are never reached.
            if (currentIndex < 0)
                currentIndex = amountOfPlatesUnlocked - 1;

            plateSlots[currentIndex].SelectSlot();
            DefineFoodRecipeNameAndDescription(plateSlots[currentIndex].foodRecipe);

            confirmButtonText.text = removeLocalizedString.GetLocalizedString();
        }
    }

    /// <summary>
    /// Mirror of MoveSelectorLeft: from the last slot the cursor wraps to 0.
    /// </summary>
    public override void MoveSelectorRight()
    {
        if (!isPlateSelected)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

            kitchenMenuSlots[currentIndex].RemoveSelection();

            currentIndex++;
            if (currentIndex >= kitchenMenuSlots.Count)
                currentIndex = 0;

            kitchenMenuSlots[currentIndex].SelectSlot();
            DefineFoodRecipeNameAndDescription(kitchenMenuSlots[currentIndex].foodRecipe);
            DefineNewRecipeMenuStatus(kitchenMenuSlots[currentIndex].foodRecipe, kitchenMenuSlots[currentIndex].isLocked);

            confirmButtonText.text = selectLocalizedString.GetLocalizedString();
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

            plateSlots[currentIndex].RemoveSelection();

            currentIndex++;
            if (currentIndex >= amountOfPlatesUnlocked)
                currentIndex = 0;

            plateSlots[currentIndex].SelectSlot();
            DefineFoodRecipeNameAndDescription(plateSlots[currentIndex].foodRecipe);

            confirmButtonText.text = removeLocalizedString.GetLocalizedString();
        }
    }

    /// <summary>
    /// Vertical moves step by 5, treating the grid as rows of five. Stepping above the top row
    /// moves the cursor to plate 0 and closes the cost panel; from the plates, up goes to grid slot
    /// 5.
    /// </summary>
    public override void MoveSelectorUp()
    {
        if (!isPlateSelected)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

            int prevIndex = currentIndex;

            // From slot 7 the cursor goes to 2; from slot 3 it reaches -2 and switches to the
            // plates.
            currentIndex -= 5;
            if (currentIndex < 0)
            {
                isPlateSelected = true;

                // prevIndex is needed because currentIndex already points outside the grid and
                // can't be used to clear the old highlight.
                kitchenMenuSlots[prevIndex].RemoveSelection();
                currentIndex = 0;
                plateSlots[currentIndex].SelectSlot();
                DefineFoodRecipeNameAndDescription(plateSlots[currentIndex].foodRecipe);

                if (isNewRecipeMenuActive)
                {
                    newRecipeMenu.HideUI();
                    isNewRecipeMenuActive = false;
                }

                confirmButtonText.text = removeLocalizedString.GetLocalizedString();
            }
            else
            {
                kitchenMenuSlots[prevIndex].RemoveSelection();
                kitchenMenuSlots[currentIndex].SelectSlot();
                DefineFoodRecipeNameAndDescription(kitchenMenuSlots[currentIndex].foodRecipe);
                DefineNewRecipeMenuStatus(kitchenMenuSlots[currentIndex].foodRecipe, kitchenMenuSlots[currentIndex].isLocked);

                confirmButtonText.text = selectLocalizedString.GetLocalizedString();
            }
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

            isPlateSelected = false;
            plateSlots[currentIndex].RemoveSelection();

            // Coming up from the plates lands on slot 5, the first slot of the second row of five.
            currentIndex = 5;
            kitchenMenuSlots[currentIndex].SelectSlot();

            DefineFoodRecipeNameAndDescription(kitchenMenuSlots[currentIndex].foodRecipe);
            DefineNewRecipeMenuStatus(kitchenMenuSlots[currentIndex].foodRecipe, kitchenMenuSlots[currentIndex].isLocked);

            confirmButtonText.text = selectLocalizedString.GetLocalizedString();
        }
    }

    /// <summary>
    /// Stepping below the bottom row switches to plate 0; from the plates, down goes to grid slot
    /// 0. With ten grid slots, slot 7 plus 5 gives 12, which is past the grid.
    /// </summary>
    public override void MoveSelectorDown()
    {
        if (!isPlateSelected)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

            int prevIndex = currentIndex;

            currentIndex += 5;
            if (currentIndex >= kitchenMenuSlots.Count)
            {
                kitchenMenuSlots[prevIndex].RemoveSelection();
                isPlateSelected = true;

                currentIndex = 0;
                plateSlots[currentIndex].SelectSlot();
                DefineFoodRecipeNameAndDescription(plateSlots[currentIndex].foodRecipe);

                if (isNewRecipeMenuActive)
                {
                    newRecipeMenu.HideUI();
                    isNewRecipeMenuActive = false;
                }

                confirmButtonText.text = removeLocalizedString.GetLocalizedString();
            }
            else
            {
                kitchenMenuSlots[prevIndex].RemoveSelection();
                kitchenMenuSlots[currentIndex].SelectSlot();
                DefineFoodRecipeNameAndDescription(kitchenMenuSlots[currentIndex].foodRecipe);
                DefineNewRecipeMenuStatus(kitchenMenuSlots[currentIndex].foodRecipe, kitchenMenuSlots[currentIndex].isLocked);

                confirmButtonText.text = selectLocalizedString.GetLocalizedString();
            }
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

            isPlateSelected = false;

            plateSlots[currentIndex].RemoveSelection();
            currentIndex = 0;
            kitchenMenuSlots[currentIndex].SelectSlot();

            DefineFoodRecipeNameAndDescription(kitchenMenuSlots[currentIndex].foodRecipe);
            DefineNewRecipeMenuStatus(kitchenMenuSlots[currentIndex].foodRecipe, kitchenMenuSlots[currentIndex].isLocked);

            confirmButtonText.text = selectLocalizedString.GetLocalizedString();
        }
    }

    /// <summary>
    /// Re-highlights the cursor slot when focus returns; on the grid it also reopens the cost panel
    /// if that slot's recipe is locked.
    /// </summary>
    public override void ActivateSubMenu()
    {
        if (isPlateSelected)
        {
            plateSlots[currentIndex].SelectSlot();
        }
        else
        {
            kitchenMenuSlots[currentIndex].SelectSlot();
            DefineFoodRecipeNameAndDescription(kitchenMenuSlots[currentIndex].foodRecipe);
            DefineNewRecipeMenuStatus(kitchenMenuSlots[currentIndex].foodRecipe, kitchenMenuSlots[currentIndex].isLocked);

        }

        soundEffectsManager.PlaySound("event:/SFX/UI/Kitchen_Open");
    }

    /// <summary>
    /// Drops the highlight when focus leaves and hides any open cost panel.
    /// </summary>
    public override void DeactivateSubMenu()
    {
        if (isPlateSelected)
        {
            plateSlots[currentIndex].RemoveSelection();
        }
        else
        {
            kitchenMenuSlots[currentIndex].RemoveSelection();

            if (isNewRecipeMenuActive)
            {
                newRecipeMenu.HideUI();
                isNewRecipeMenuActive = false;
            }
        }
    }

    /// <summary>
    /// A page turn changes only the grid contents and keeps the cursor index. The cursor slot is
    /// highlighted only on the page where the selection was made; on other pages, null is passed so
    /// the cost panel closes. The same page check drives the plate highlight when the plates have
    /// the cursor.
    /// </summary>
    public override void TurnPageRight()
    {
        ShowNextPage();
        if (isPlateSelected)
        {
            if(currentPage == selectedItemPage)
            {
                plateSlots[currentIndex].SelectSlot();
            }
            else
            {
                plateSlots[currentIndex].RemoveSelection();
            }
        }
        else
        {
            if (currentPage == selectedItemPage)
            {
                kitchenMenuSlots[currentIndex].SelectSlot();
            }
            else
            {
                kitchenMenuSlots[currentIndex].RemoveSelection();
            }
            DefineNewRecipeMenuStatus(currentPage == selectedItemPage ? kitchenMenuSlots[currentIndex].foodRecipe : null, kitchenMenuSlots[currentIndex].isLocked);
        }
    }

    /// <summary>
    /// Same as TurnPageRight, after stepping back one page.
    /// </summary>
    public override void TurnPageLeft()
    {
        ShowPreviousPage();
        if (isPlateSelected)
        {
            if (currentPage == selectedItemPage)
            {
                plateSlots[currentIndex].SelectSlot();
            }
            else
            {
                plateSlots[currentIndex].RemoveSelection();
            }
        }
        else
        {
            if (currentPage == selectedItemPage)
            {
                kitchenMenuSlots[currentIndex].SelectSlot();
            }
            else
            {
                kitchenMenuSlots[currentIndex].RemoveSelection();
            }
            DefineNewRecipeMenuStatus(currentPage == selectedItemPage ? kitchenMenuSlots[currentIndex].foodRecipe : null, kitchenMenuSlots[currentIndex].isLocked);
        }
    }

    /// <summary>
    /// Does nothing with one page or none. Advances one page and stops at the last without
    /// wrapping.
    /// </summary>
    private void ShowNextPage()
    {
        if (pageAmount <= 1)
            return;

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");

        currentPage++;
        // The last page may be partial: with 23 recipes, page 2 fills slots 0 to 2 (23 - 20 = 3)
        // and empties the rest.
        if (currentPage >= pageAmount - 1)
        {
            currentPage = pageAmount - 1;
            for (int i = 0; i < discoveredFoodRecipes.Count - currentPage * amountPerPage; i++)
            {
                bool isUnlocked = SaveStateManager.instance.IsRecipeUnlocked(discoveredFoodRecipes[i + currentPage * amountPerPage].foodRecipeID);
                kitchenMenuSlots[i].SetRecipe(discoveredFoodRecipes[i + currentPage * amountPerPage], isUnlocked);
            }
            for (int i = discoveredFoodRecipes.Count - currentPage * amountPerPage; i < kitchenMenuSlots.Count; i++)
            {
                kitchenMenuSlots[i].RemoveRecipe();
            }
        }
        else
        {
            // A page before the last is always full, so all ten slots are filled.
            for (int i = 0; i < amountPerPage; i++)
            {
                bool isUnlocked = SaveStateManager.instance.IsRecipeUnlocked(discoveredFoodRecipes[i + currentPage * amountPerPage].foodRecipeID);
                kitchenMenuSlots[i].SetRecipe(discoveredFoodRecipes[i + currentPage * amountPerPage], isUnlocked);
            }
        }
        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
    }

    /// <summary>
    /// Stops at page 0 instead of wrapping, and on page 0 it refills the same page. The page
    /// reached is never the last, so ten slots are always written, which also refills slots emptied
    /// on a partial last page.
    /// </summary>
    private void ShowPreviousPage()
    {
        if (pageAmount <= 1)
            return;

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");

        currentPage--;
        if (currentPage < 0)
            currentPage = 0;

        for (int i = 0; i < amountPerPage; i++)
        {
            bool isUnlocked = SaveStateManager.instance.IsRecipeUnlocked(discoveredFoodRecipes[i + currentPage * amountPerPage].foodRecipeID);
            kitchenMenuSlots[i].SetRecipe(discoveredFoodRecipes[i + currentPage * amountPerPage], isUnlocked);
        }
        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
    }

    public override void OnRightTriggerPressed()
    {
        CookRecipe();
    }

    /// <summary>
    /// Only acts while the cost panel of a locked grid recipe is open. All materials are checked
    /// before any are spent, so a shortage leaves the save untouched and shows a notice.
    /// </summary>
    public void CookRecipe()
    {
        if (isNewRecipeMenuActive && !isPlateSelected)
        {
            for (int i = 0; i < kitchenMenuSlots[currentIndex].foodRecipe.materialsNeededToCook.Count; i++)
            {
                if (SaveStateManager.instance.LoadMaterialAmount(kitchenMenuSlots[currentIndex].foodRecipe.materialsNeededToCook[i].materialInfo.materialID)
                    < kitchenMenuSlots[currentIndex].foodRecipe.materialsNeededToCook[i].amount)
                {
                    if (isInsideCharacterSelectionScreen)
                    {
                        notificationPanel.ShowNotification(noMaterialsToCookNotification.GetLocalizedString(), true);
                    }
                    else
                    {
                        villageUIManager.ShowNotification(noMaterialsToCookNotification.GetLocalizedString(), true);
                    }
                    return;
                }
            }

            // Subtracts each requirement and saves the new amount: 5 owned and 3 needed saves 2.
            // The village material display is only updated outside the character selection screen.
            foreach(UpgradeMaterialInfo material in kitchenMenuSlots[currentIndex].foodRecipe.materialsNeededToCook)
            {
                int remainder = SaveStateManager.instance.LoadMaterialAmount(material.materialInfo.materialID)
                    - material.amount;

                SaveStateManager.instance.SaveMaterialInfo(material.materialInfo.materialID, remainder);

                if(!isInsideCharacterSelectionScreen)
                {
                    villageUIManager.UpdateMaterialAmount(material.materialInfo.materialID, remainder);
                }
            }

            // Unlocks both the visible slot and the saved recipe, so the recipe stays unlocked
            // when the grid is refilled from the save.
            isNewRecipeMenuActive = false;
            newRecipeMenu.HideUI();
            kitchenMenuSlots[currentIndex].Unlock();
            SaveStateManager.instance.UnlockRecipe(kitchenMenuSlots[currentIndex].foodRecipe.foodRecipeID);
            soundEffectsManager.PlaySound("event:/SFX/UI/Cook_Recipe");
        }
    }

    /// <summary>
    /// Empty and locked grid slots are ignored without a notice. A recipe already on an unlocked
    /// plate is rejected with a notice; otherwise it goes onto the first unlocked empty plate, and
    /// a notice appears if none is free.
    /// </summary>
    public void AddFoodToSelectedRecipes()
    {
        if (kitchenMenuSlots[currentIndex].foodRecipe == null)
            return;

        if (kitchenMenuSlots[currentIndex].isLocked)
            return;

        bool recipeAlreadyAdded = false;
        for(int i = 0; i < plateSlots.Count; i++)
        {
            // Compares by recipe ID so the same recipe can't sit on two plates.
            if(!plateSlots[i].isLocked && plateSlots[i].foodRecipe != null && plateSlots[i].foodRecipe.foodRecipeID == kitchenMenuSlots[currentIndex].foodRecipe.foodRecipeID)
            {
                recipeAlreadyAdded = true;
            }
        }

        if(!recipeAlreadyAdded)
        {
            bool foodRecipeAdded = false;
            for (int i = 0; i < plateSlots.Count; i++)
            {
                if (!plateSlots[i].isLocked && plateSlots[i].foodRecipe == null)
                {
                    foodRecipeAdded = true;
                    plateSlots[i].SetFoodRecipe(kitchenMenuSlots[currentIndex].foodRecipe);
                    break;
                }
            }

            if (!foodRecipeAdded)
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

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
        }
        else
        {
            if (isInsideCharacterSelectionScreen)
            {
                notificationPanel.ShowNotification(recipeAlreadySelectedNotification.GetLocalizedString(), true);
            }
            else
            {
                villageUIManager.ShowNotification(recipeAlreadySelectedNotification.GetLocalizedString(), true);
            }
        }
    }

    /// <summary>
    /// Empties the plate under the cursor and refreshes the text, which then hides because the
    /// plate is empty. Does nothing while the grid has the cursor.
    /// </summary>
    public void RemoveFoodFromSelectedRecipes()
    {
        if(isPlateSelected)
        {
            if(plateSlots[currentIndex].foodRecipe != null)
            {
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");

                plateSlots[currentIndex].RemoveRecipe();
            }

            DefineFoodRecipeNameAndDescription(plateSlots[currentIndex].foodRecipe);
        }
    }

    /// <summary>
    /// Selects a grid slot directly by index, ignoring empty slots. It clears the old highlight in
    /// whichever row had the cursor and records the current page as the selection's page.
    /// </summary>
    public void SelectKitchenSlot(int index)
    {
        if (kitchenMenuSlots[index].foodRecipe == null)
            return;

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

        if (isPlateSelected)
        {
            plateSlots[currentIndex].RemoveSelection();
            kitchenMenuSlots[index].SelectSlot();

            isPlateSelected = false;
        }
        else
        {
            kitchenMenuSlots[currentIndex].RemoveSelection();
            kitchenMenuSlots[index].SelectSlot();
        }

        DefineFoodRecipeNameAndDescription(kitchenMenuSlots[index].foodRecipe);
        DefineNewRecipeMenuStatus(kitchenMenuSlots[index].foodRecipe, kitchenMenuSlots[index].isLocked);
        currentIndex = index;
        selectedItemPage = currentPage;

        confirmButtonText.text = selectLocalizedString.GetLocalizedString();
    }

    /// <summary>
    /// Selects a plate directly by index, ignoring empty plates. Switching from the grid closes the
    /// cost panel, and the confirm label becomes the remove text.
    /// </summary>
    public void SelectPlateSlot(int index)
    {
        if (plateSlots[index].foodRecipe == null)
            return;

        selectedFoodRecipeName.gameObject.SetActive(true);
        selectedFoodRecipeName.text = plateSlots[index].foodRecipe.localizedRecipeName.GetLocalizedString();

        selectedFoodRecipeDescription.gameObject.SetActive(true);
        selectedFoodRecipeDescription.text = plateSlots[index].foodRecipe.localizedRecipeDescription.GetLocalizedString();

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

        if (isPlateSelected)
        {
            plateSlots[currentIndex].RemoveSelection();
            plateSlots[index].SelectSlot();
        }
        else
        {
            kitchenMenuSlots[currentIndex].RemoveSelection();
            plateSlots[index].SelectSlot();
            isPlateSelected = true;

            if (isNewRecipeMenuActive)
            {
                newRecipeMenu.HideUI();
                isNewRecipeMenuActive = false;
            }
        }

        currentIndex = index;
        selectedItemPage = currentPage;

        DefineFoodRecipeNameAndDescription(plateSlots[index].foodRecipe);

        confirmButtonText.text = removeLocalizedString.GetLocalizedString();
    }

    /// <summary>
    /// A null recipe hides and empties both text fields; otherwise both show the recipe's localized
    /// name and description.
    /// </summary>
    private void DefineFoodRecipeNameAndDescription(FoodRecipe foodRecipe)
    {
        if(foodRecipe == null)
        {
            selectedFoodRecipeName.gameObject.SetActive(false);
            selectedFoodRecipeName.text = "";

            selectedFoodRecipeDescription.gameObject.SetActive(false);
            selectedFoodRecipeDescription.text = "";
        }
        else
        {
            selectedFoodRecipeName.gameObject.SetActive(true);
            selectedFoodRecipeName.text = foodRecipe.localizedRecipeName.GetLocalizedString();

            selectedFoodRecipeDescription.gameObject.SetActive(true);
            selectedFoodRecipeDescription.text = foodRecipe.localizedRecipeDescription.GetLocalizedString();
        }
    }

    /// <summary>
    /// Null closes the cost panel if it is open. A locked recipe shows its cost and marks the panel
    /// active, calling ShowUI again even if it is already open. An unlocked recipe closes the
    /// panel.
    /// </summary>
    private void DefineNewRecipeMenuStatus(FoodRecipe foodRecipe, bool isLocked)
    {
        if(foodRecipe == null)
        {
            if(isNewRecipeMenuActive)
            {
                isNewRecipeMenuActive = false;
                newRecipeMenu.HideUI();
            }
        }
        else if(isLocked)
        {
            newRecipeMenu.ShowUI(foodRecipe);
            isNewRecipeMenuActive = true;
        }
        else if(isNewRecipeMenuActive)
        {
            isNewRecipeMenuActive = false;
            newRecipeMenu.HideUI();
        }
    }

    /// <summary>
    /// Linear search by recipe ID over the discovered list, used to keep it free of duplicates.
    /// </summary>
    private bool IsRecipeAlreadyAdded(int foodRecipeID)
    {
        for(int i = 0; i < discoveredFoodRecipes.Count; i++)
        {
            if(discoveredFoodRecipes[i].foodRecipeID == foodRecipeID)
            {
                return true;
            }
        }

        return false;
    }
}
