using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

/// <summary>Holds information related to the materials merchant and its behaviour </summary>
public class MerchantMenu : BuildingSubMenu
{
    /// <summary>All material slots that belong to the merchant </summary>
    public List<MerchantMaterialSlot> materialSlots = new List<MerchantMaterialSlot>();

    /// <summary>A <see cref="MerchantInfo"/> object that will have all the necessary materials to sell</summary>
    public MerchantInfo merchantInfo;

    /// <summary>A <see cref="MaterialDatabase"/> object that has all the materials that can be purchases / sold</summary>
    public MaterialDatabase materialDatabase;

    /// <summary>Plays the sound effects of the merchant menu</summary>
    public SoundEffectsManager soundEffectsManager;

    /// <summary>Holds information related to all purchaseble materials</summary>
    protected List<MaterialInfo> purchaseableMaterials = new List<MaterialInfo>();

    /// <summary>Holds information related to all convenient materials to be sold</summary>
    protected List<MaterialInfo> sellableMaterials = new List<MaterialInfo>();

    /// <summary>Holds information related to all convenient materials amounts to be sold</summary>
    protected List<int> sellableMaterialsAmounts = new List<int>();

    /// <summary>More material slots per page is allowed when the merchant has additional slots</summary>
    protected int amountPerPage = 10;

    /// <summary>Amount of pages based on the merchant slots</summary>
    protected int pageAmount;

    /// <summary>Current page in display</summary>
    protected int currentPage;

    /// <summary>Current slot that's being selected</summary>
    protected int currentIndex;

    /// <summary>Selected slot page number</summary>
    protected int selectedItemPage;

    /// <summary>Material amount to be purchased</summary>
    protected int materialAmount;
    
    /// <summary>Material amount to be purchased</summary>
    public TextMeshProUGUI materialAmountText;

    /// <summary>UI Button to switch to the next page</summary>
    public GameObject turnPageRightButton;

    /// <summary>UI Button to switch to the previous page</summary>
    public GameObject turnPageLeftButton;

    /// <summary>UI Text to display the pages status in the format "currentPage + 1/pageAmount"</summary>
    public TextMeshProUGUI pageNumberText;

    /// <summary>UI image to display the selected material to be purchased</summary>
    public Image selectedMaterialImage;

    /// <summary>The total value of the materials to be purchased</summary>
    protected int purchaseCost;
    
    /// <summary>The total value for the materials to be purchased</summary>
    public TextMeshProUGUI purchaseCostText;

    /// <summary>Text to display when you don't have enough gold to perform an action</summary>
    public LocalizedString notEnoughGold;
    
    /// <summary>Localized string for the buying action</summary>
    public LocalizedString buyActionString;
    
    /// <summary>Localized string for the selling action</summary>
    public LocalizedString sellActionString;
    
    /// <summary>UI text for the selling and purchase action button</summary>
    public TextMeshProUGUI actionButtonText;

    /// <summary>Holds the amount of actual materials to be sold in the currently selected slot </summary>
    protected int sellingMaterialAmount;
    
    /// <summary>Holds the total value of all materials sold</summary>
    protected int sellingValue;

    /// <summary>If currently selecting a material</summary>
    protected bool isItemSelected;

    /// <summary>This is true if the materials can be sold, false if they can be purchased</summary>
    [SerializeField] protected bool isSelling;

    /// <summary>UI element corresponding to the material amount to be selected in purchase/sell action - active only if a material has been selected</summary>
    public GameObject quantityGamepadControllers;
    
    /// <summary>UI element corresponding to the action button to turn to the left in the items UI - active only if a material has NOT been selected</summary>
    public GameObject turnPageLeftGamepadController;
    
    /// <summary>UI element corresponding to the action button to turn to the right in the items UI - active only if a material has NOT been selected</summary>
    public GameObject turnPageRightGamepadController;
    
    /// <summary>UI element corresponding to the action button to switch to the selling mode</summary>
    public GameObject toggleSellGamepadController;
    
    /// <summary>UI element corresponding to the action button to switch to the buying mode</summary>
    public GameObject toggleBuyGamepadController;

    /// <summary>sets the initial materials that starts the merchant menu</summary>
    void Start()
    {
        // The purchase list must be filled before SetInitialMaterials, which pages and displays
        // it; the menu always starts in buying mode here regardless of isSelling.
        SetPurchaseableMaterials();
        SetInitialMaterials();
    }

    /// <summary>Sets the action button text based on the current mode</summary>
    public override void OpenMenu()
    {
        // Only the button label follows the mode; the slots keep whatever list was last displayed.
        if(isSelling){
            actionButtonText.text = sellActionString.GetLocalizedString();    
        }else{
            actionButtonText.text = buyActionString.GetLocalizedString();    
        }
    }

    /// <summary>Calls parent implementation</summary>
    public override void CloseMenu()
    {
        // Going back first clears the selection, amount text and totals so a reopened menu never
        // starts mid-purchase.
        if(isItemSelected){
            OnGoBack();
        }
        HideMaterialTooltip();
        // The highlight is removed after the tooltip so no slot stays marked while the menu is
        // hidden.
        materialSlots[currentIndex].RemoveSelection();
        base.CloseMenu();
        
    }
    
    public override void PlayOpeningSound(){
        soundEffectsManager.PlaySound("event:/SFX/UI/Merchant_Select");
        ShowMaterialTooltip(currentIndex);
    }

    /// <summary>Change between buy and sell mode</summary>
    /// <param name="isActive">If should be in selling mode</param>
    public void ToggleSellMode(bool isActive){
        if(isActive){
            if(isSelling == false){
                // The highlight must be removed at the old index before currentIndex is reset, or
                // the previously selected slot would stay highlighted.
                materialSlots[currentIndex].RemoveSelection();
                currentPage = 0;
                currentIndex = 0;
                isSelling = true;
                actionButtonText.text = sellActionString.GetLocalizedString();
                // The list is rebuilt from the inventory on every switch so amounts reflect sales
                // and purchases made in the other mode.
                SetSellableMaterials();
                SetInitialSellableMaterials();
                toggleSellGamepadController.SetActive(false);
                toggleBuyGamepadController.SetActive(true);
            }else{
                // Requesting the mode already active does nothing, keeping the current page, index
                // and selection intact.
                return;
            }
        }else{
            if(isSelling){
                materialSlots[currentIndex].RemoveSelection();
                currentPage = 0;
                currentIndex = 0;
                isSelling = false;
                actionButtonText.text = buyActionString.GetLocalizedString();
                SetPurchaseableMaterials();
                SetInitialMaterials();
                toggleSellGamepadController.SetActive(true);
                toggleBuyGamepadController.SetActive(false);
            }else{
                return;
            }
        }
        
        // Any in-progress selection is dropped because its index and totals refer to the list of
        // the previous mode.
        isItemSelected = false;
        selectedMaterialImage.gameObject.SetActive(false);
        materialAmountText.gameObject.SetActive(false);
        sellingValue = 0;
        purchaseCost = 0;
        // sellingValue and purchaseCost were both just zeroed, so either one shows "0".
        purchaseCostText.text = sellingValue.ToString();
        turnPageLeftGamepadController.SetActive(true);
        turnPageRightGamepadController.SetActive(true);
        quantityGamepadControllers.SetActive(false);
    }

    /// <summary>Populates the purchaseables materials</summary>
    protected virtual void SetPurchaseableMaterials(){
        // Going through all purchaseable materials;

        purchaseableMaterials.Clear();

        // Recipes and designs are offered only while undiscovered, regardless of isPurchaseable;
        // other materials must be both known to the player and purchaseable.
        for(int i = 0; i < materialDatabase.materials.Count; i++){
            // the purchaseable material is a recipe and we don't know that recipe yet
            if(materialDatabase.materials[i].materialType == MaterialType.Recipe){
                if(SaveStateManager.instance.IsRecipeDiscovered((materialDatabase.materials[i] as CollectibleRecipe).recipeToDiscoverID) == false){
                    purchaseableMaterials.Add(materialDatabase.materials[i]);
                }
                continue;
            }else if(materialDatabase.materials[i].materialType == MaterialType.Design){
                if(SaveStateManager.instance.IsStatueDiscovered((materialDatabase.materials[i] as CollectibleDesign).designToDiscoverID) == false){
                    purchaseableMaterials.Add(materialDatabase.materials[i]);
                }
                continue;
            }
            // the material is already known and it's actually purchaseable
            else if(SaveStateManager.instance.IsMaterialKnown(materialDatabase.materials[i].materialID) && materialDatabase.materials[i].isPurchaseable){
                purchaseableMaterials.Add(materialDatabase.materials[i]);
                continue;
            }
        }

        
    }

    /// <summary>Populates the sellable materials</summary>
    protected virtual void SetSellableMaterials(){
        sellableMaterials.Clear();
        sellableMaterialsAmounts.Clear();
        // The two inventory lists are read as parallel: entry i of amounts belongs to entry i of
        // materials, and the same pairing is kept in the sellable lists.
        var materials = this.villageManager.GetMaterialsInInventory();
        var amounts = this.villageManager.GetMaterialsAmountInInventory();
        for(int i = 0; i < materials.Count; i++){
            if(materials[i].isSellable){
                sellableMaterials.Add(materials[i]);
                sellableMaterialsAmounts.Add(amounts[i]);
            }
        }
    }

    /// <summary>Setups the initial materials for the selling part</summary>
    protected void SetInitialSellableMaterials(){
        // calculates the amount of pages based in the slot amounts
        pageAmount = (sellableMaterials.Count + amountPerPage - 1)/amountPerPage;

        // Ceiling division: with 10 per page, 23 materials give (23 + 9) / 10 = 3 pages, 10 give
        // 1, and an empty list gives 0, which takes the single-page branch.
        if(pageAmount > 1){
            //sets the current page to the first one (0)
            currentPage = 0;

            //sets the first page in the displays
            for(int i = 0; i < amountPerPage; i++){
                // With more than one page the first page is always full, so all amountPerPage
                // slots receive a material.
                int value = sellableMaterials[i + (currentPage * amountPerPage)].materialValue;
                materialSlots[i].SetMaterial(sellableMaterials[i + (currentPage * amountPerPage)], value);
            }

            turnPageLeftButton.SetActive(true);
            turnPageRightButton.SetActive(true);

            pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
        }else{

            currentPage = 0;
            //sets the first page in the displays
            for(int i = 0; i < sellableMaterials.Count; i++){
                int value = sellableMaterials[i].materialValue;
                materialSlots[i].SetMaterial(sellableMaterials[i], value);
            }

            //empties the remaining slots
            for(int i = sellableMaterials.Count - (currentPage * amountPerPage); i < materialSlots.Count; i++){
                materialSlots[i].RemoveMaterial();
            }

            turnPageLeftButton.SetActive(false);
            turnPageRightButton.SetActive(false);

            // With a single page the counter is hidden instead of showing "1/1".
            pageNumberText.text = "";

        }
    }

    /// <summary>Setups the initial materials for the purchase part</summary>
    protected void SetInitialMaterials(){
        // calculates the amount of pages based in the slot amounts
        pageAmount = (purchaseableMaterials.Count + amountPerPage - 1)/amountPerPage;

        if(pageAmount > 1){
            //sets the current page to the first one (0)
            currentPage = 0;

            //sets the first page in the displays
            for(int i = 0; i < amountPerPage; i++){
                // Buying shows sellingPrice, the merchant's price, while selling shows
                // materialValue.
                int value = purchaseableMaterials[i + (currentPage * amountPerPage)].sellingPrice;
                materialSlots[i].SetMaterial(purchaseableMaterials[i + (currentPage * amountPerPage)], value);
            }

            turnPageLeftButton.SetActive(true);
            turnPageRightButton.SetActive(true);

            pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
        }else{
            
            currentPage = 0;
            //sets the first page in the displays
            for(int i = 0; i < purchaseableMaterials.Count; i++){
                int value = purchaseableMaterials[i].sellingPrice;
                materialSlots[i].SetMaterial(purchaseableMaterials[i], value);
            }

            //empties the remaining slots
            for(int i = purchaseableMaterials.Count - (currentPage * amountPerPage); i < materialSlots.Count; i++){
                materialSlots[i].RemoveMaterial();
            }

            turnPageLeftButton.SetActive(false);
            turnPageRightButton.SetActive(false);

            pageNumberText.text = "";

        }

        
        
    }

    /// <summary>Selects the current item that's being highlighted in the UI </summary>
    public override void OnSelectUI()
    {
        // The first confirm selects the highlighted slot; a second confirm buys or sells it.
        if(isItemSelected){
            if(isSelling){
                SellItem();
            }else{
                BuyItem();
            }
        }else{
            SelectItem(currentIndex);
        }
    }

    /// <summary>Perform an action based on action button - purchase or sell</summary>
    public void PeformButtonAction(){
        // Unlike OnSelectUI, the button never selects a slot; without a selection it does nothing.
        if(isItemSelected){
            if(isSelling){
                SellItem();
            }else{
                BuyItem();
            }
        }
    }

    /// <summary>Display material tooltip in the selected material</summary>
    /// <param name="index">Material index</param>
    public void ShowMaterialTooltip(int index){
        // Empty slots get no tooltip.
        if(materialSlots[index].materialInfo == null){
            return;
        }

        villageUIManager.ShowMaterialTooltip(materialSlots[index].materialInfo, materialSlots[index].transform.position);
    }

    /// <summary>Hide material tooltip in the selected material</summary>
    public void HideMaterialTooltip(){
        villageUIManager.HideMaterialTooltip();
    }

    /// <summary>Select the material that will be purchased / sold</summary>
    /// <param name="index">Index of the material</param>
    public void SelectItem(int index){
        
        // Empty slots cannot be selected, so every later use of materialInfo at currentIndex may
        // assume it is set.
        if(materialSlots[index].materialInfo == null){
            return;
        }

        //Play a sound effect
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

        // The highlight is cleared at the old index before currentIndex moves to the new slot.
        materialSlots[currentIndex].RemoveSelection();

        //selects the item
        materialSlots[index].SelectSlot();
        
        currentIndex = index;
        // Remembered so the keyboard page buttons can tell whether the selected slot is on the
        // page being shown.
        selectedItemPage = currentPage;

        isItemSelected = true;
        selectedMaterialImage.gameObject.SetActive(true);
        selectedMaterialImage.sprite = materialSlots[index].materialInfo.materialUIImage;

        // Quantities restart at 1 on every selection, so the total is one unit's price or value.
        materialAmount = 1;
        sellingMaterialAmount = 1;
        materialAmountText.gameObject.SetActive(true);
        
        //updates the material amount that's being modified
        if(isSelling){
            sellingValue = sellingMaterialAmount * materialSlots[index].materialInfo.materialValue;
            purchaseCostText.text = sellingValue.ToString();
            // The list index is slot plus page offset: slot 3 on page 2 with 10 per page reads
            // entry 23.
            materialAmountText.text = sellingMaterialAmount.ToString()  + "/" +  sellableMaterialsAmounts[currentIndex + (currentPage * amountPerPage)].ToString();
        }else{
            purchaseCost = materialAmount * materialSlots[index].materialInfo.sellingPrice;
            purchaseCostText.text = purchaseCost.ToString();
            materialAmountText.text = materialAmount.ToString();
        }

        // While an item is selected the gamepad page buttons change quantity instead, so their
        // page prompts are swapped for quantity prompts.
        turnPageLeftGamepadController.SetActive(false);
        turnPageRightGamepadController.SetActive(false);
        quantityGamepadControllers.SetActive(true);
        
        
    }

    /// <summary>The item picked in SelectItem, read by the page it was picked on, since keyboard page turns keep the selection.</summary>
    protected MaterialInfo GetSelectedMaterial(){
        return (isSelling ? sellableMaterials : purchaseableMaterials)[currentIndex + (selectedItemPage * amountPerPage)];
    }

    /// <summary>Buy the selected item</summary>
    public void BuyItem(){
        if(isItemSelected == false){
            return;
        }

        //if is selling
        if(isSelling){
            return;
        }
        

        // Nothing is charged or given if the gold cannot cover purchaseCost.
        if(GameplayManager.instance.GetGoldAmount() < purchaseCost){
            villageUIManager.ShowNotification(notEnoughGold.GetLocalizedString(), true);
            return;
        }

        // Gold is deducted and saved before the material is granted.
        GameplayManager.instance.DecreaseGoldAmount(purchaseCost);
        SaveStateManager.instance.SaveGold();
        villageUIManager.UpdateGoldAmount(GameplayManager.instance.GetGoldAmount());
        
        MaterialInfo selectedMaterial = GetSelectedMaterial();
        //if the material is a plain material
        if(selectedMaterial.materialType == MaterialType.Material){
            // Only plain materials accumulate a stored amount; recipes and designs are unlocked
            // instead.
            int currentAmount = SaveStateManager.instance.LoadMaterialAmount(selectedMaterial.materialID);
            

            int finalAmount = currentAmount + materialAmount;

            // The achievement check receives the new total held, not the quantity just bought.
            SteamStatsManager.instance.EarnMaterialAmountAchievement(finalAmount);

            SaveStateManager.instance.SaveMaterialInfo(selectedMaterial.materialID, finalAmount);

            // A material with no stored amount is not yet in the UI list, so it is added;
            // otherwise its count is updated.
            if(currentAmount > 0){
                villageUIManager.UpdateMaterialAmount(selectedMaterial.materialID, finalAmount);
            }else{
                villageUIManager.AddNewMaterial(selectedMaterial, finalAmount);
            }
        }else if(selectedMaterial.materialType == MaterialType.Recipe){
            (selectedMaterial as CollectibleRecipe).DiscoverRecipe();
            //reloads the purchasable materials
            SetPurchaseableMaterials();
            // A discovered recipe drops out of the purchase list, so the pages are rebuilt and the
            // selection, which may now point at another item, is cleared.
            SetInitialMaterials();

            isItemSelected = false;
            selectedMaterialImage.gameObject.SetActive(false);
            materialAmountText.gameObject.SetActive(false);
            purchaseCost = 0;
            purchaseCostText.text = purchaseCost.ToString();
            turnPageLeftGamepadController.SetActive(true);
            turnPageRightGamepadController.SetActive(true);
            quantityGamepadControllers.SetActive(false);

            villageManager.SetNewRecipeDiscovered();
        }else if(selectedMaterial.materialType == MaterialType.Design){
            (selectedMaterial as CollectibleDesign).DiscoverStatue();
            //reloads the purchasable materials
            SetPurchaseableMaterials();
            // Same rebuild as for recipes, since a discovered design is no longer offered.
            SetInitialMaterials();

            isItemSelected = false;
            selectedMaterialImage.gameObject.SetActive(false);
            materialAmountText.gameObject.SetActive(false);
            purchaseCost = 0;
            purchaseCostText.text = purchaseCost.ToString();
            turnPageLeftGamepadController.SetActive(true);
            turnPageRightGamepadController.SetActive(true);
            quantityGamepadControllers.SetActive(false);

            villageManager.SetNewStatueDiscovered();
        }

        //Play a sound effect
        soundEffectsManager.PlaySound("event:/SFX/UI/Gold_Spent");
    }

    /// <summary>Sell the selected item</summary>
    public void SellItem(){

        if(isItemSelected == false){
            return;
        }

        if(isSelling == false){
            return;
        }

        // Gold is credited using the total computed for the current quantity.
        GameplayManager.instance.IncreaseGoldAmount(sellingValue);
        SaveStateManager.instance.SaveGold();
        villageUIManager.UpdateGoldAmount(GameplayManager.instance.GetGoldAmount());

        MaterialInfo selectedMaterial = GetSelectedMaterial();
        var finalAmount = SaveStateManager.instance.LoadMaterialAmount(selectedMaterial.materialID) - sellingMaterialAmount;
        // The stored amount never goes below zero even if sellingMaterialAmount exceeds what is
        // saved.
        if(finalAmount < 0){
            finalAmount = 0;
        }

        SaveStateManager.instance.SaveMaterialInfo(selectedMaterial.materialID, finalAmount);

        villageUIManager.UpdateMaterialAmount(selectedMaterial.materialID, finalAmount);


        // A material sold out disappears from the sellable list, so the pages are rebuilt and the
        // selection reset to the first slot.
        if(finalAmount == 0){
            SetSellableMaterials();
            SetInitialSellableMaterials();

            isItemSelected = false;
            // The highlight is removed at the old index before currentIndex is reset to 0.
            materialSlots[currentIndex].RemoveSelection();
            currentIndex = 0;
            sellingMaterialAmount = 0;
            selectedMaterialImage.gameObject.SetActive(false);
            materialAmountText.gameObject.SetActive(false);
            sellingValue = 0;
            purchaseCostText.text = sellingValue.ToString();
            turnPageLeftGamepadController.SetActive(true);
            turnPageRightGamepadController.SetActive(true);
            quantityGamepadControllers.SetActive(false);
            HideMaterialTooltip();
        }else{
            // The cached amount is updated in place so the "x/y" display and the increase cap use
            // the new stock.
            sellableMaterialsAmounts[currentIndex + (selectedItemPage * amountPerPage)] = finalAmount;
            // The chosen quantity is capped to the remaining stock: 5 chosen with 3 left becomes
            // 3.
            if(sellingMaterialAmount > finalAmount){
                sellingMaterialAmount = finalAmount;
            }
            
            materialAmountText.text = sellingMaterialAmount.ToString()  + "/" +  sellableMaterialsAmounts[currentIndex + (selectedItemPage * amountPerPage)].ToString();
        }
        
        soundEffectsManager.PlaySound("event:/SFX/UI/Gold_Spent");
        
    }

    /// <summary>Defines the action that should happen when a UI action to go back is recognized</summary>
    public override void OnGoBack()
    {
        // Back first cancels a selection; only with nothing selected does it close the menu.
        if(isItemSelected){
            this.soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");
            isItemSelected = false;
            selectedMaterialImage.gameObject.SetActive(false);
            materialAmountText.gameObject.SetActive(false);
            if(isSelling){
                sellingValue = 0;
                purchaseCostText.text = sellingValue.ToString();
            }else{
                purchaseCost = 0;
                purchaseCostText.text = purchaseCost.ToString();
            }
            turnPageLeftGamepadController.SetActive(true);
            turnPageRightGamepadController.SetActive(true);
            quantityGamepadControllers.SetActive(false);
            // Hiding the tooltip here leaves none shown until the highlight moves again.
            HideMaterialTooltip();
            return;
        }

        //Play the closing animation
        animator.Play("Hide");
        
        //hides the building upgrade menu
        villageManager.HideBuildingUpgradeUI();

        

    }

    //moves the selector to the next slot in the left in the non-active slots for the crafting items
    /// <summary>Defines the logic that should happen when the UI needs to move to the left</summary>
    public override void MoveSelectorLeft(){

        // With an item selected, left and right change quantity by 1 instead of moving the
        // highlight.
        if(isItemSelected == false){
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

            //decreases the slot
            materialSlots[currentIndex].RemoveSelection();
            currentIndex--;
            //sets the new current index
            if(currentIndex < 0){
                // Moving left from the first slot wraps to the last slot, which may be empty.
                currentIndex = materialSlots.Count - 1;
            }

            materialSlots[currentIndex].SelectSlot();
            ShowMaterialTooltip(currentIndex);
        }else{
            DecreaseMaterialAmount(1);
        }
        
    }

    //moves the selector to the next slot in the right in the non-active slots for the crafting items
    /// <summary>Defines the logic that should happen when the UI needs to move to the right</summary>
    public override void MoveSelectorRight(){
        if(isItemSelected == false){
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

            //increases the slot
            materialSlots[currentIndex].RemoveSelection();
            currentIndex++;
            //sets the new current index
            if(currentIndex >= materialSlots.Count){
                // Moving right from the last slot wraps to the first.
                currentIndex = 0;
            }

            materialSlots[currentIndex].SelectSlot();
            ShowMaterialTooltip(currentIndex);
        }else{
            IncreaseMaterialAmount(1);
        }

    }

    //moves the selector to the slot above in the non-active slots for the crafting items
    /// <summary>Defines the logic that should happen when the UI needs to move selection up</summary>
    public override void MoveSelectorUp()
    {
        // Vertical moves are ignored while an item is selected.
        if(isItemSelected == false){
    
            
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

            // The old index is kept so its highlight is removed after currentIndex changes.
            int initialIndex = currentIndex;
            //decreases the slot
            currentIndex -= 5;
            //sets the new current index
            if(currentIndex < 0){
                // Going above the top row jumps to the last slot rather than the same column.
                currentIndex = materialSlots.Count - 1;
            }

            materialSlots[initialIndex].RemoveSelection();
            materialSlots[currentIndex].SelectSlot();

            ShowMaterialTooltip(currentIndex);
        }
    }

    //moves the selector to the slot bellow in the non-active slots for the crafting items
    /// <summary>Defines the logic that should happen when the UI needs to move selection down</summary>
    public override void MoveSelectorDown()
    {
        if(isItemSelected == false){

            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

            int initialIndex = currentIndex;
            //increases the slot
            currentIndex += 5;
            //sets the new current index
            if(currentIndex >= materialSlots.Count){
                // Going below the bottom row jumps to the first slot rather than the same column.
                currentIndex = 0;
            }

            materialSlots[initialIndex].RemoveSelection();
            materialSlots[currentIndex].SelectSlot();

            ShowMaterialTooltip(currentIndex);
        }
    }

    /// <summary>Defines the logic that should happen when the left trigger is pressed</summary>
    public override void OnLeftTriggerPressed()
    {
        if(isItemSelected){
            // Triggers change the quantity in steps of 100; shoulder buttons in steps of 10 and
            // directions in steps of 1.
            DecreaseMaterialAmount(100);
        }
    }

    /// <summary>Defines the logic that should happen when the right trigger is pressed</summary>
    public override void OnRightTriggerPressed()
    {
        if(isItemSelected){
            IncreaseMaterialAmount(100);
        }else{
            // With nothing selected the right trigger toggles between buying and selling.
            if(isSelling){
                ToggleSellMode(false);
            }else{
                ToggleSellMode(true);
            }
        }
    }

    //opens the submenu
    /// <summary>Defines the logic that should happen when the sub menu opens</summary>
    public override void ActivateSubMenu(){

        //selects the item;
        ShowMaterialTooltip(currentIndex);
        materialSlots[currentIndex].SelectSlot();

        soundEffectsManager.PlaySound("event:/SFX/UI/Merchant_Select");

    }

    //closes the submenu
    /// <summary>Defines the logic that should happen when the sub menu closes</summary>
    public override void DeactivateSubMenu(){
        //deselects the item
        HideMaterialTooltip();
        materialSlots[currentIndex].RemoveSelection();
    }

    //advances a page in the inventory if necessary
    /// <summary>Defines the logic that should happen when the UI needs to turn a page to the right</summary>
    public override void TurnPageRight(){

        // With keyboard and mouse the page buttons always turn pages, even with an item selected,
        // because quantity is set by other controls.
        if(villageManager.currentControlScheme == "Keyboard&Mouse"){
            ShowNextPage();

            if(isItemSelected){
                // The selection is tied to a slot index, so the highlight is shown only on the
                // page the item was selected from.
                if(currentPage == selectedItemPage){
                    materialSlots[currentIndex].SelectSlot();
                    return;
                }else{
                    materialSlots[currentIndex].RemoveSelection();
                }
            }
        }else{
            if(isItemSelected){
                IncreaseMaterialAmount(10);
            }else{
                ShowNextPage();
            }
        }
        
        
    }

    //comes back a page in the inventory if necessary
    /// <summary>Defines the logic that should happen when the UI needs to turn a page to the left</summary>
    public override void TurnPageLeft(){
        if(villageManager.currentControlScheme == "Keyboard&Mouse"){
            ShowPreviousPage();
            if(isItemSelected){
                if(currentPage == selectedItemPage){
                    materialSlots[currentIndex].SelectSlot();
                    return;
                }else{
                    materialSlots[currentIndex].RemoveSelection();
                }
            }
        }else{
            if(isItemSelected){
                DecreaseMaterialAmount(10);
            }else{
                ShowPreviousPage();
            }
        }

    }

    /// <summary>Performs the logic necessary to switch to the next material page</summary>
    private void ShowNextPage(){

        // With 0 or 1 page there is nothing to turn to.
        if(pageAmount <= 1){
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");

        //starts the current page;
        currentPage++;

        // The last page is often partial, so only the remaining entries are shown and the rest of
        // the slots emptied; 23 materials on page 3 fill slots 0 to 2.
        if(currentPage >= pageAmount - 1){
            currentPage = pageAmount - 1;
            if(isSelling){
                // Reaching the last page also clamps currentPage, so turning right at the end
                // redraws the same page.
                for(int i = 0; i < sellableMaterials.Count - (currentPage * amountPerPage); i++){
                    int value = sellableMaterials[i + (currentPage * amountPerPage)].materialValue;
                    materialSlots[i].SetMaterial(sellableMaterials[i + (currentPage * amountPerPage)], value);
                }

                for(int i = sellableMaterials.Count - (currentPage * amountPerPage); i < materialSlots.Count; i++){
                    materialSlots[i].RemoveMaterial();
                }
            }else{
                for(int i = 0; i < purchaseableMaterials.Count - (currentPage * amountPerPage); i++){
                    int value = purchaseableMaterials[i + (currentPage * amountPerPage)].sellingPrice;
                    materialSlots[i].SetMaterial(purchaseableMaterials[i + (currentPage * amountPerPage)], value);
                }

                for(int i = purchaseableMaterials.Count - (currentPage * amountPerPage); i < materialSlots.Count; i++){
                    materialSlots[i].RemoveMaterial();
                }
            }
            
        }else{
            if(isSelling){
                // Pages before the last one are always full, so every slot gets an entry.
                for(int i = 0; i < amountPerPage; i++){
                    int value = sellableMaterials[i + (currentPage * amountPerPage)].materialValue;

                    materialSlots[i].SetMaterial(sellableMaterials[i + (currentPage * amountPerPage)], value);
                }
            }else{
                for(int i = 0; i < amountPerPage; i++){
                    int value = purchaseableMaterials[i + (currentPage * amountPerPage)].sellingPrice;
                    materialSlots[i].SetMaterial(purchaseableMaterials[i + (currentPage * amountPerPage)], value);
                }
            }
        }

        // The tooltip follows whatever now sits in the highlighted slot.
        ShowMaterialTooltip(currentIndex);
        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
    }

    /// <summary>Performs the logic necessary to switch to the previous material page</summary>
    private void ShowPreviousPage(){

        if(pageAmount <= 1){
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");

        //goes to the previous page
        currentPage--;

        // Turning left at the first page stays on it.
        if(currentPage < 0){
            currentPage = 0;
        }

        if(isSelling){
            // Any page before the last is full, so all amountPerPage slots are filled.
            for(int i = 0; i < amountPerPage; i++){
                int value = sellableMaterials[i + (currentPage * amountPerPage)].materialValue;
                materialSlots[i].SetMaterial(sellableMaterials[i + (currentPage * amountPerPage)], value);
            }
        }else{
            for(int i = 0; i < amountPerPage; i++){
                int value = purchaseableMaterials[i + (currentPage * amountPerPage)].sellingPrice;
                materialSlots[i].SetMaterial(purchaseableMaterials[i + (currentPage * amountPerPage)], value);
            }
        }


        ShowMaterialTooltip(currentIndex);
        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
    }

    /// <summary>Increases the material amount to be purchased</summary>
    /// <param name="amount">The amount to be increased</param>
    public void IncreaseMaterialAmount(int amount)
    {
        if(isItemSelected == false){
            return;
        }

        MaterialInfo selectedMaterial = GetSelectedMaterial();
        // Recipes and designs are bought one at a time, so their quantity stays 1.
        if(selectedMaterial.materialType == MaterialType.Design || selectedMaterial.materialType == MaterialType.Recipe){
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Increase");

        if(isSelling){
            sellingMaterialAmount += amount;
            
            // A sale cannot exceed the amount owned in this slot's entry.
            if(sellingMaterialAmount > sellableMaterialsAmounts[currentIndex + (selectedItemPage * amountPerPage)]){
                sellingMaterialAmount = sellableMaterialsAmounts[currentIndex + (selectedItemPage * amountPerPage)];
            }

            materialAmountText.text = sellingMaterialAmount.ToString()  + "/" +  sellableMaterialsAmounts[currentIndex + (selectedItemPage * amountPerPage)].ToString();

            sellingValue = sellingMaterialAmount * selectedMaterial.materialValue;
            purchaseCostText.text = sellingValue.ToString();

            

        }else{
            materialAmount += amount;

            // Purchases are capped at 99999 units per transaction.
            if(materialAmount > 99999){
                materialAmount = 99999;
            }

            materialAmountText.text = materialAmount.ToString();

            // The total is recomputed from the quantity: 12 units at a price of 15 cost 180.
            purchaseCost = materialAmount * selectedMaterial.sellingPrice;
            purchaseCostText.text = purchaseCost.ToString();

            

        }

        
    }

    /// <summary>Decreases the material amount to be purchased</summary>
    /// <param name="amount">The amount to be decreased</param>
    public void DecreaseMaterialAmount(int amount)
    {
        if(isItemSelected == false){
            return;
        }

        MaterialInfo selectedMaterial = GetSelectedMaterial();
        // Same rule as increasing: recipe and design quantities stay fixed.
        if(selectedMaterial.materialType == MaterialType.Design || selectedMaterial.materialType == MaterialType.Recipe){
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Decrease");

        if(isSelling){
            sellingMaterialAmount -= amount;

            // Quantities never drop below 1, so a selected item always trades at least one unit.
            if(sellingMaterialAmount < 1){
                sellingMaterialAmount = 1;
            }

            materialAmountText.text = sellingMaterialAmount.ToString()  + "/" +  sellableMaterialsAmounts[currentIndex + (selectedItemPage * amountPerPage)].ToString();

            sellingValue = sellingMaterialAmount * selectedMaterial.materialValue;
            purchaseCostText.text = sellingValue.ToString();

        }else{
            materialAmount -= amount;

            if(materialAmount < 1){
                materialAmount = 1;
            }

            materialAmountText.text = materialAmount.ToString();

            purchaseCost = materialAmount * selectedMaterial.sellingPrice;
            purchaseCostText.text = purchaseCost.ToString();
        }

        
    }

    /// <summary>Tries to find the next material to the left</summary>
    /// <param name="initialIndex">The initial index</param>
    /// <param name="startsFromTheBeggining">Starts looking from the last index, in order to find the first one possible</param>
    /// <returns>Is there a material do select?</returns>
    private bool TryToFindNextMaterialToTheLeft(int initialIndex, bool startsFromTheBeggining){
        // Returns true only if a slot was found, and then currentIndex holds it.
        bool foundMaterial = false;
        
        if(startsFromTheBeggining){
            for(int i = materialSlots.Count - 1; i > initialIndex; i--){
                if(materialSlots[initialIndex].materialInfo != null){
                    currentIndex = i;
                    foundMaterial = true;
                    break;
                }
            }
        }else{
            for(int i = currentIndex; i >= 0; i--){
                if(materialSlots[initialIndex].materialInfo != null){
                    currentIndex = i;
                    foundMaterial = true;
                    break;
                }
            }
        }

        return foundMaterial;
    }

    /// <summary>Tries to find the next material to the right</summary>
    /// <param name="initialIndex">The initial index</param>
    /// <param name="startsFromTheBeggining">Starts looking from the first index to the right, in order to find the last one possible</param>
    /// <returns>Is there a material do select?</returns>
    private bool TryToFindNextUtensilToTheRight(int initialIndex, bool startsFromTheBeggining){
        // Returns true only if a slot was found, and then currentIndex holds it.
        bool foundUtensil = false;
        
        if(startsFromTheBeggining){
            for(int i = 0; i < initialIndex; i++){
                if(materialSlots[initialIndex].materialInfo != null){
                    currentIndex = i;
                    foundUtensil = true;
                    break;
                }
            }
        }else{
            for(int i = currentIndex; i < materialSlots.Count; i++){
                if(materialSlots[initialIndex].materialInfo != null){
                    currentIndex = i;
                    foundUtensil = true;
                    break;
                }
            }
        }

        return foundUtensil;
    }

}
