/*
 * Runs a paged trading menu: the player picks an offer, sets a quantity and pays for it with other
 * stored materials. Start and InitializeSubMenu rebuild tradeableMaterials from the material
 * databases up to the trader level loaded from SaveStateManager, and SetInitialMaterials lays page
 * 0 into materialSlots. While browsing, the directional inputs move currentIndex across the slots.
 * Once an offer is selected, the same inputs change materialAmount instead. TradeItem checks
 * stored amounts against each cost times the quantity, then writes the new amounts through
 * SaveStateManager and villageUIManager. For recipes and designs it also rebuilds the list and
 * drops the selection.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Localization;

public class TraderMenu : BuildingSubMenu
{
    public MerchantInfo merchantInfo;
    /// <summary>
    /// One database per trader level, in order: level N offers the materials of the first N
    /// entries, so the level is capped at this list's count.
    /// </summary>
    public List<MaterialDatabase> tradingMaterialDatabases = new List<MaterialDatabase>();
    /// <summary>
    /// The slots of one page, indexed by currentIndex and filled from tradeableMaterials starting
    /// at currentPage * amountPerPage.
    /// </summary>
    public List<MerchantMaterialSlot> materialSlots = new List<MerchantMaterialSlot>();
    public TextMeshProUGUI pageNumberText;
    public SoundEffectsManager soundEffectsManager;
    public GameObject turnPageRightButton;
    public GameObject turnPageLeftButton;
    public Image selectedMaterialImage;
    public TextMeshProUGUI materialAmountText;
    /// <summary>
    /// Cost rows for the selected offer. The first materialsNeededForTrade.Count rows are shown and
    /// the rest hidden, so this list needs at least as many entries as the longest cost list.
    /// </summary>
    public List<BuildingUpgradeMaterialHolder> itemsToTradeMaterialHolders = new List<BuildingUpgradeMaterialHolder>();
    /// <summary>
    /// Quantity hints are shown while an offer is selected, and the page-turn hints below while
    /// browsing; SelectItem, OnGoBack and recipe or design trades swap them.
    /// </summary>
    public GameObject quantityGamepadControllers;
    public GameObject turnPageLeftGamepadController;
    public GameObject turnPageRightGamepadController;
    public LocalizedString notEnoughMaterials;

    /// <summary>
    /// Page count rounded up: 23 offers at 10 per page give (23 + 9) / 10 = 3, and an empty list
    /// gives 0.
    /// </summary>
    protected int pageAmount;
    protected int currentPage;
    /// <summary>
    /// A slot position on the current page, not an index into tradeableMaterials.
    /// </summary>
    protected int currentIndex;
    /// <summary>
    /// The page showing when the offer was selected; GetSelectedOffer combines it with
    /// currentIndex.
    /// </summary>
    protected int selectedItemPage;
    /// <summary>
    /// Slots per page. The slot-filling loops assume materialSlots holds at least this many.
    /// </summary>
    protected int amountPerPage = 10;
    /// <summary>
    /// Quantity to trade. The increase and decrease methods keep it between 1 and 99999, and
    /// SelectItem resets it to 1.
    /// </summary>
    protected int materialAmount;
    /// <summary>
    /// True from SelectItem until OnGoBack or a recipe or design trade. While true, inputs change
    /// the quantity instead of moving the cursor.
    /// </summary>
    protected bool isItemSelected;
    protected int currentTraderLevel = 1;
    /// <summary>
    /// Start of the database loop. SetTradeableMaterials resets it to 0, so every rebuild reads
    /// from the first database.
    /// </summary>
    protected int lastTraderLevel;
    protected List<MaterialInfo> tradeableMaterials = new List<MaterialInfo>();
    /// <summary>
    /// Set by SetNewContentUnlocked and consumed by the next InitializeSubMenu.
    /// </summary>
    protected bool hasNewContent;

    public override void InitializeSubMenu()
    {
        base.InitializeSubMenu();
        if(hasNewContent)
        {
            hasNewContent = false;
            // Only a changed trader level causes a rebuild; a flag set without a level change is
            // cleared with no effect. currentTraderLevel holds the capped level, so a saved level
            // above the database count always compares as changed.
            if(currentTraderLevel != SaveStateManager.instance.LoadCurrentTraderLevel())
            {
                SetTradeableMaterials();
                SetInitialMaterials();
            }
        }
    }

    /// <summary>
    /// Marks the offer list as possibly stale; the rebuild waits until the menu is next
    /// initialized.
    /// </summary>
    public void SetNewContentUnlocked()
    {
        hasNewContent = true;
    }

    /// <summary>
    /// Builds the list and page 0 at scene start, so the slots are filled before the menu first
    /// opens.
    /// </summary>
    void Start()
    {
        currentTraderLevel = SaveStateManager.instance.LoadCurrentTraderLevel();
        SetTradeableMaterials();
        SetInitialMaterials();
    }

    public override void CloseMenu()
    {
        // Leaving an active selection first restores the browsing widgets, so the menu reopens in
        // browse mode.
        if(isItemSelected)
        {
            OnGoBack();
        }
        HideMaterialTooltip();
        // Clears the cursor highlight; ActivateSubMenu sets it again on the same currentIndex.
        materialSlots[currentIndex].RemoveSelection();
        base.CloseMenu();
    }

    public override void PlayOpeningSound()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/Merchant_Select");
        // The cursor position is kept between visits, so the tooltip reopens on the last slot.
        ShowMaterialTooltip(currentIndex);
    }

    /// <summary>
    /// Checks run in this order and the first matching flag decides. Boss materials appear only
    /// after the boss is defeated, secret-area materials only once known, and recipes and designs
    /// only while undiscovered; any other tradeable item always appears. Example: level 2 with 3
    /// databases reads databases 0 and 1, and level 5 is capped to 3.
    /// </summary>
    protected virtual void SetTradeableMaterials()
    {
        tradeableMaterials.Clear();

        currentTraderLevel = SaveStateManager.instance.LoadCurrentTraderLevel();
        lastTraderLevel = 0;
        // The cap keeps the loop from indexing past the last database.
        if (currentTraderLevel > tradingMaterialDatabases.Count)
        {
            currentTraderLevel = tradingMaterialDatabases.Count;
        }
        for (int i = lastTraderLevel; i < currentTraderLevel; i++)
        {
            for (int j = 0; j < tradingMaterialDatabases[i].materials.Count; j++)
            {
                if (tradingMaterialDatabases[i].materials[j].isTradeable)
                {
                    if (tradingMaterialDatabases[i].materials[j].isBossMaterial)
                    {
                        if (tradingMaterialDatabases[i].materials[j].IsBossDefeated())
                        {
                            tradeableMaterials.Add(tradingMaterialDatabases[i].materials[j]);
                        }
                    }
                    else if(tradingMaterialDatabases[i].materials[j].isFromSecretArea)
                    {
                        if(SaveStateManager.instance.IsMaterialKnown(tradingMaterialDatabases[i].materials[j].materialID))
                        {
                            tradeableMaterials.Add(tradingMaterialDatabases[i].materials[j]);
                        }
                    }
                    else if (tradingMaterialDatabases[i].materials[j].materialType == MaterialType.Recipe)
                    {
                        // An entry of type Recipe is read as CollectibleRecipe to get the recipe
                        // ID checked against the save.
                        CollectibleRecipe collectibleRecipe = tradingMaterialDatabases[i].materials[j] as CollectibleRecipe;
                        if(!SaveStateManager.instance.IsRecipeDiscovered(collectibleRecipe.recipeToDiscoverID))
                        {
                            tradeableMaterials.Add(tradingMaterialDatabases[i].materials[j]);
                        }
                    }
                    else if (tradingMaterialDatabases[i].materials[j].materialType == MaterialType.Design)
                    {
                        CollectibleDesign collectibleDesign = tradingMaterialDatabases[i].materials[j] as CollectibleDesign;
                        if(!SaveStateManager.instance.IsStatueDiscovered(collectibleDesign.designToDiscoverID))
                        {
                            tradeableMaterials.Add(tradingMaterialDatabases[i].materials[j]);
                        }
                    }
                    else
                    {
                        tradeableMaterials.Add(tradingMaterialDatabases[i].materials[j]);
                    }
                }
            }
        }
        lastTraderLevel = currentTraderLevel;
    }

    protected void SetInitialMaterials()
    {
        // Recomputed on every layout, because a rebuild can add or remove offers.
        pageAmount = (tradeableMaterials.Count + amountPerPage - 1) / amountPerPage;

        // With several pages, page 0 is full, so every one of the amountPerPage slots gets an
        // offer.
        if (pageAmount > 1)
        {
            currentPage = 0;
            for (int i = 0; i < amountPerPage; i++)
            {
                int sellingPrice = tradeableMaterials[i + (currentPage * amountPerPage)].sellingPrice;
                materialSlots[i].SetMaterial(tradeableMaterials[i + (currentPage * amountPerPage)], sellingPrice);
            }
            turnPageLeftButton.SetActive(true);
            turnPageRightButton.SetActive(true);
            pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
        }
        else
        {
            // With one page or none, only Count slots are filled and the rest emptied; 0 offers
            // empty all slots. The page arrows and page text are hidden.
            currentPage = 0;
            for (int i = 0; i < tradeableMaterials.Count; i++)
            {
                int sellingPrice = tradeableMaterials[i].sellingPrice;
                materialSlots[i].SetMaterial(tradeableMaterials[i], sellingPrice);
            }
            // currentPage is 0 here, so clearing starts at Count: 7 offers clear slot 7 onward.
            // currentIndex is not reset, so the cursor keeps its slot even if that slot is now
            // empty.
            for (int i = tradeableMaterials.Count - (currentPage * amountPerPage); i < materialSlots.Count; i++)
            {
                materialSlots[i].RemoveMaterial();
            }

            turnPageLeftButton.SetActive(false);
            turnPageRightButton.SetActive(false);
            pageNumberText.text = "";
        }
    }

    public override void OnSelectUI()
    {
        // Confirm does two jobs: the first press selects the offer under the cursor, the next
        // press trades it.
        if (isItemSelected)
        {
            TradeItem();
        }
        else
        {
            SelectItem(currentIndex);
        }
    }

    public virtual void SelectItem(int index)
    {
        // Empty slots cannot be selected, and the current state stays as it was.
        if (materialSlots[index].materialInfo == null)
        {
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
        // index can differ from currentIndex, so the old highlight is cleared before the cursor
        // moves.
        materialSlots[currentIndex].RemoveSelection();
        materialSlots[index].SelectSlot();
        currentIndex = index;
        selectedItemPage = currentPage;
        isItemSelected = true;

        selectedMaterialImage.gameObject.SetActive(true);
        selectedMaterialImage.sprite = materialSlots[index].materialInfo.materialUIImage;

        materialAmount = 1;
        materialAmountText.gameObject.SetActive(true);
        materialAmountText.text = materialAmount.ToString();

        // Rows start with the per-unit cost; the quantity methods later rewrite them multiplied by
        // materialAmount.
        for (int i = 0; i < materialSlots[index].materialInfo.materialsNeededForTrade.Count; i++)
        {
            itemsToTradeMaterialHolders[i].gameObject.SetActive(true);

            itemsToTradeMaterialHolders[i].materialImage.sprite = materialSlots[index].materialInfo.materialsNeededForTrade[i].materialInfo.materialUIImage;
            itemsToTradeMaterialHolders[i].amountText.text = materialSlots[index].materialInfo.materialsNeededForTrade[i].amount.ToString();
        }

        for (int i = materialSlots[index].materialInfo.materialsNeededForTrade.Count; i < itemsToTradeMaterialHolders.Count; i++)
        {
            itemsToTradeMaterialHolders[i].gameObject.SetActive(false);
        }

        turnPageLeftGamepadController.SetActive(false);
        turnPageRightGamepadController.SetActive(false);
        quantityGamepadControllers.SetActive(true);
    }

    public void ShowMaterialTooltip(int index)
    {
        // An empty slot hides the tooltip, so no earlier offer's tooltip stays on screen.
        if (materialSlots[index].materialInfo == null)
        {
            HideMaterialTooltip();
            return;
        }

        // The tooltip is placed at the slot's position.
        villageUIManager.ShowMaterialTooltip(materialSlots[index].materialInfo, materialSlots[index].transform.position);
    }

    public void HideMaterialTooltip()
    {
        villageUIManager.HideMaterialTooltip();
    }

    /// <summary>
    /// The offer picked in SelectItem. With keyboard and mouse the page can be turned while an offer
    /// is selected, and the slot under currentIndex then shows another offer or none, so the offer is
    /// read from the list by the page it was picked on.
    /// </summary>
    protected MaterialInfo GetSelectedOffer()
    {
        // Example: slot 3 picked on page 1 with 10 per page reads index 3 + 1 * 10 = 13.
        return tradeableMaterials[currentIndex + (selectedItemPage * amountPerPage)];
    }

    public virtual void TradeItem()
    {
        if (!isItemSelected)
        {
            return;
        }
        MaterialInfo offer = GetSelectedOffer();
        // Only plain materials are bought in bulk. Recipes and designs trade one at a time
        // whatever quantity was set.
        if (offer.materialType != MaterialType.Material)
        {
            materialAmount = 1;
        }

        // Every cost is checked before any is deducted, so a single shortfall leaves all stored
        // amounts untouched and only shows the notification.
        for (int i = 0; i < offer.materialsNeededForTrade.Count; i++)
        {
            // Example: a cost of 3 per unit at quantity 4 needs at least 12 stored.
            if (SaveStateManager.instance.LoadMaterialAmount(offer.materialsNeededForTrade[i].materialInfo.materialID) < offer.materialsNeededForTrade[i].amount * materialAmount)
            {
                villageUIManager.ShowNotification(notEnoughMaterials.GetLocalizedString(), true);
                return;
            }
        }
        for (int i = 0; i < offer.materialsNeededForTrade.Count; i++)
        {
            // Each stored amount is reloaded just before subtracting. The result is written both
            // to the save and to the on-screen counter.
            int materialAmountNow = SaveStateManager.instance.LoadMaterialAmount(offer.materialsNeededForTrade[i].materialInfo.materialID);
            int amountToSubtract = offer.materialsNeededForTrade[i].amount * materialAmount;

            SaveStateManager.instance.SaveMaterialInfo(offer.materialsNeededForTrade[i].materialInfo.materialID, materialAmountNow - amountToSubtract);
            villageUIManager.UpdateMaterialAmount(offer.materialsNeededForTrade[i].materialInfo.materialID, materialAmountNow - amountToSubtract);
        }
        
        // The selection stays active after buying a material, so confirming again repeats the
        // purchase at the same quantity.
        if(offer.materialType == MaterialType.Material)
        {
            int materialAmountNow = SaveStateManager.instance.LoadMaterialAmount(offer.materialID);
            int finalAmount = materialAmountNow + materialAmount;
            // The achievement check receives the new total before the total is saved.
            SteamStatsManager.instance.EarnMaterialAmountAchievement(finalAmount);

            SaveStateManager.instance.SaveMaterialInfo(offer.materialID, finalAmount);
            // A material with no stock gets a new entry in the village UI instead of a counter
            // update.
            if (materialAmountNow > 0)
            {
                villageUIManager.UpdateMaterialAmount(offer.materialID, finalAmount);
            }
            else
            {
                villageUIManager.AddNewMaterial(offer, finalAmount);
            }
        }
        else if(offer.materialType == MaterialType.Recipe)
        {
            CollectibleRecipe collectibleRecipe = offer as CollectibleRecipe;
            collectibleRecipe.DiscoverRecipe();
            // A discovered recipe drops out at the next rebuild, so the list and page 0 are
            // rebuilt. The selection is then cleared without the return sound, since the selected
            // slot may now hold another offer.
            SetTradeableMaterials();
            SetInitialMaterials();
            isItemSelected = false;
            selectedMaterialImage.gameObject.SetActive(false);
            materialAmountText.gameObject.SetActive(false);
            turnPageLeftGamepadController.SetActive(true);
            turnPageRightGamepadController.SetActive(true);
            quantityGamepadControllers.SetActive(false);
            villageManager.SetNewRecipeDiscovered();
        }
        else if (offer.materialType == MaterialType.Design)
        {
            CollectibleDesign collectibleDesign = offer as CollectibleDesign;
            collectibleDesign.DiscoverStatue();
            // Same flow as recipes: the discovered design leaves the list, and browsing state is
            // restored.
            SetTradeableMaterials();
            SetInitialMaterials();
            isItemSelected = false;
            selectedMaterialImage.gameObject.SetActive(false);
            materialAmountText.gameObject.SetActive(false);
            turnPageLeftGamepadController.SetActive(true);
            turnPageRightGamepadController.SetActive(true);
            quantityGamepadControllers.SetActive(false);
            villageManager.SetNewStatueDiscovered();
        }

        // Played after every completed trade; the early returns above skip it.
        soundEffectsManager.PlaySound("event:/SFX/UI/Gold_Spent");
    }

    public override void OnGoBack()
    {
        // Back steps out one level: from a selected offer to browsing, with no trade made.
        if(isItemSelected)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");
            isItemSelected = false;
            selectedMaterialImage.gameObject.SetActive(false);
            materialAmountText.gameObject.SetActive(false);
            turnPageLeftGamepadController.SetActive(true);
            turnPageRightGamepadController.SetActive(true);
            quantityGamepadControllers.SetActive(false);
        }
        else
        {
            // With nothing selected, back hides this menu and the building upgrade UI.
            animator.Play("Hide");
            villageManager.HideBuildingUpgradeUI();
        }
    }

    public override void MoveSelectorLeft()
    {
        // The cursor can land on empty slots; ShowMaterialTooltip then hides the tooltip.
        if (!isItemSelected)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");
            materialSlots[currentIndex].RemoveSelection();
            currentIndex--;
            // Wraps from slot 0 to the last slot.
            if (currentIndex < 0)
            {
                currentIndex = materialSlots.Count - 1;
            }
            materialSlots[currentIndex].SelectSlot();

            ShowMaterialTooltip(currentIndex);
        }
        else
        {
            // While an offer is selected, left lowers the quantity by 1 and right raises it by 1.
            DecreaseMaterialAmount(1);
        }
    }

    public override void MoveSelectorRight()
    {
        if (!isItemSelected)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");
            materialSlots[currentIndex].RemoveSelection();
            currentIndex++;
            if (currentIndex >= materialSlots.Count)
            {
                currentIndex = 0;
            }
            materialSlots[currentIndex].SelectSlot();

            ShowMaterialTooltip(currentIndex);
        }
        else
        {
            IncreaseMaterialAmount(1);
        }
    }

    public override void MoveSelectorUp()
    {
        // Vertical moves do nothing while an offer is selected.
        if (!isItemSelected)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

            // The old index is kept so its highlight can be cleared once the new index is known.
            int lastIndex = currentIndex;
            currentIndex -= 5;
            // Moving up from the top row of 5 jumps to the last slot, not the same column: with 10
            // slots, 2 - 5 = -3 becomes 9.
            if (currentIndex < 0)
            {
                currentIndex = materialSlots.Count - 1;
            }
            materialSlots[lastIndex].RemoveSelection();
            materialSlots[currentIndex].SelectSlot();

            ShowMaterialTooltip(currentIndex);
        }
    }

    public override void MoveSelectorDown()
    {
        if (!isItemSelected)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

            int lastIndex = currentIndex;
            currentIndex += 5;
            // Moving down past the bottom row wraps to slot 0: with 10 slots, 7 + 5 = 12 becomes
            // 0.
            if (currentIndex >= materialSlots.Count)
            {
                currentIndex = 0;
            }
            materialSlots[lastIndex].RemoveSelection();
            materialSlots[currentIndex].SelectSlot();

            ShowMaterialTooltip(currentIndex);
        }
    }

    public override void OnLeftTriggerPressed()
    {
        // Triggers change the quantity by 100 and do nothing while browsing.
        if(isItemSelected)
        {
            DecreaseMaterialAmount(100);
        }
    }

    public override void OnRightTriggerPressed()
    {
        if(isItemSelected)
        {
            IncreaseMaterialAmount(100);
        }
    }

    public override void ActivateSubMenu()
    {
        // Shows the tooltip and highlight again for the slot the cursor stayed on.
        ShowMaterialTooltip(currentIndex);
        materialSlots[currentIndex].SelectSlot();
        soundEffectsManager.PlaySound("event:/SFX/UI/Merchant_Select");
    }

    public override void DeactivateSubMenu()
    {
        HideMaterialTooltip();
        materialSlots[currentIndex].RemoveSelection();
    }

    public override void TurnPageRight()
    {
        // With keyboard and mouse, page buttons always turn the page, even with an offer selected.
        // The highlight shows only on the page where the offer was picked.
        if (villageManager.currentControlScheme == "Keyboard&Mouse")
        {
            ShowNextPage();
            if (isItemSelected)
            {
                if (currentPage == selectedItemPage)
                {
                    materialSlots[currentIndex].SelectSlot();
                }
                else
                {
                    materialSlots[currentIndex].RemoveSelection();
                }
            }
        }
        else
        {
            // With other schemes the same input adds 10 to the quantity while an offer is
            // selected.
            if (isItemSelected)
            {
                IncreaseMaterialAmount(10);
            }
            else
            {
                ShowNextPage();
            }
        }
    }

    public override void TurnPageLeft()
    {
        // Mirrors TurnPageRight: keyboard and mouse always turn back, and other schemes subtract
        // 10 from the quantity while an offer is selected.
        if (villageManager.currentControlScheme == "Keyboard&Mouse")
        {
            ShowPreviousPage();
            if (isItemSelected)
            {
                if (currentPage == selectedItemPage)
                {
                    materialSlots[currentIndex].SelectSlot();
                }
                else
                {
                    materialSlots[currentIndex].RemoveSelection();
                }
            }
        }
        else
        {
            if (isItemSelected)
            {
                DecreaseMaterialAmount(10);
            }
            else
            {
                ShowPreviousPage();
            }
        }
    }

    private void ShowNextPage()
    {
        // Single-page and empty lists ignore page turns.
        if (pageAmount <= 1)
        {
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
        currentPage++;

        // Reaching the last page clamps to it and fills only its remaining offers, clearing the
        // other slots. Example: 23 offers, 3 pages; page 2 shows 23 - 20 = 3 offers in slots 0 to
        // 2. Pressing next on the last page redraws it.
        if (currentPage >= pageAmount - 1)
        {
            currentPage = pageAmount - 1;
            for (int i = 0; i < tradeableMaterials.Count - (currentPage * amountPerPage); i++)
            {
                int sellingPrice = tradeableMaterials[i + (currentPage * amountPerPage)].sellingPrice;
                materialSlots[i].SetMaterial(tradeableMaterials[i + (currentPage * amountPerPage)], sellingPrice);
            }

            for (int i = tradeableMaterials.Count - (currentPage * amountPerPage); i < materialSlots.Count; i++)
            {
                materialSlots[i].RemoveMaterial();
            }
        }
        else
        {
            // Pages before the last are full, so every slot gets an offer.
            for (int i = 0; i < amountPerPage; i++)
            {
                int sellingPrice = tradeableMaterials[i + (currentPage * amountPerPage)].sellingPrice;
                materialSlots[i].SetMaterial(tradeableMaterials[i + (currentPage * amountPerPage)], sellingPrice);
            }
        }
        // Refreshes the tooltip, because the slot under the cursor now holds a different offer.
        ShowMaterialTooltip(currentIndex);
        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
    }

    private void ShowPreviousPage()
    {
        if (pageAmount <= 1)
        {
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");

        currentPage--;
        // Going back from page 0 stays there and redraws it.
        if (currentPage < 0)
        {
            currentPage = 0;
        }

        // Fills every slot, since any page before the last is full.
        for (int i = 0; i < amountPerPage; i++)
        {
            int sellingPrice = tradeableMaterials[i + (currentPage * amountPerPage)].sellingPrice;
            materialSlots[i].SetMaterial(tradeableMaterials[i + (currentPage * amountPerPage)], sellingPrice);
        }
        ShowMaterialTooltip(currentIndex);
        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
    }

    public virtual void IncreaseMaterialAmount(int amount)
    {
        if(!isItemSelected)
        {
            return;
        }

        // The offer comes from GetSelectedOffer, so the cost rows stay correct after a keyboard
        // page turn.
        MaterialInfo offer = GetSelectedOffer();
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Increase");

        materialAmount += amount;
        // Example: quantity 99950 + 100 is capped to 99999.
        if(materialAmount > 99999)
        {
            materialAmount = 99999;
        }

        materialAmountText.text = materialAmount.ToString();

        for (int i = 0; i < offer.materialsNeededForTrade.Count; i++)
        {
            itemsToTradeMaterialHolders[i].gameObject.SetActive(true);
            // Example: a cost of 2 per unit at quantity 101 shows 202.
            itemsToTradeMaterialHolders[i].amountText.text = (offer.materialsNeededForTrade[i].amount * materialAmount).ToString();
        }
    }

    public virtual void DecreaseMaterialAmount(int amount)
    {
        if(!isItemSelected)
        {
            return;
        }

        MaterialInfo offer = GetSelectedOffer();
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Decrease");

        materialAmount -= amount;
        // The floor is 1: quantity 5 - 10 = -5 becomes 1.
        if (materialAmount < 1)
        {
            materialAmount = 1;
        }

        materialAmountText.text = materialAmount.ToString();

        for (int i = 0; i < offer.materialsNeededForTrade.Count; i++)
        {
            itemsToTradeMaterialHolders[i].gameObject.SetActive(true);
            itemsToTradeMaterialHolders[i].amountText.text = (offer.materialsNeededForTrade[i].amount * materialAmount).ToString();
        }
    }

    private bool TryToFindNextMaterialToTheLeft(int initialIndex, bool startsFromTheBeggining)
    {
        bool foundNewOption = false;
        if (startsFromTheBeggining)
        {
            for (int i = materialSlots.Count - 1; i > initialIndex; i--)
            {
                if (materialSlots[initialIndex].materialInfo != null)
                {
                    currentIndex = i;
                    foundNewOption = true;
                    break;
                }
            }
        }
        else
        {
            for (int i = currentIndex; i >= 0; i--)
            {
                if (materialSlots[initialIndex].materialInfo != null)
                {
                    currentIndex = i;
                    foundNewOption = true;
                    break;
                }
            }
        }

        return foundNewOption;
    }

    private bool TryToFindNextUtensilToTheRight(int initialIndex, bool startsFromTheBeggining)
    {
        bool foundNewOption = false;
        if (startsFromTheBeggining)
        {
            for (int i = 0; i < initialIndex; i++)
            {
                if (materialSlots[initialIndex].materialInfo != null)
                {
                    currentIndex = i;
                    foundNewOption = true;
                    break;
                }
            }
        }
        else
        {
            for (int i = currentIndex; i < materialSlots.Count; i++)
            {
                if (materialSlots[initialIndex].materialInfo != null)
                {
                    currentIndex = i;
                    foundNewOption = true;
                    break;
                }
            }
        }

        return foundNewOption;
    }
}
