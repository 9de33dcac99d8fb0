/*
 * Trader menu where fish are exchanged for materials, recipes or statue designs. SelectItem
 * highlights an offer, resets the quantity to one and lists the fish it costs.
 * IncreaseMaterialAmount and DecreaseMaterialAmount rescale those cost labels. TradeItem checks
 * the saved fish stock, deducts it and grants the offer. All of them share the inherited selection
 * state (isItemSelected, currentIndex, materialAmount), so the quantity and trade calls do nothing
 * until SelectItem has run.
 */
using UnityEngine;
using TMPro;

public class FishTraderMenu : TraderMenu
{
    public override void SelectItem(int index)
    {
        // Empty slots carry no materialInfo, so clicking one leaves the current selection
        // unchanged.
        if (materialSlots[index].materialInfo == null)
        {
            return;
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

        // The previous slot is unhighlighted before currentIndex moves, so only one slot shows as
        // selected. selectedItemPage remembers which page the offer came from.
        materialSlots[currentIndex].RemoveSelection();
        materialSlots[index].SelectSlot();
        currentIndex = index;
        selectedItemPage = currentPage;

        isItemSelected = true;
        selectedMaterialImage.gameObject.SetActive(true);
        selectedMaterialImage.sprite = materialSlots[index].materialInfo.materialUIImage;

        // Quantity restarts at one for each new selection, so the cost labels filled below show
        // the per-unit fish amounts.
        materialAmount = 1;
        materialAmountText.gameObject.SetActive(true);
        materialAmountText.text = materialAmount.ToString();
        for (int i = 0; i < materialSlots[index].materialInfo.fishNeededForTrade.Count; i++)
        {
            itemsToTradeMaterialHolders[i].gameObject.SetActive(true);
            itemsToTradeMaterialHolders[i].materialImage.sprite = materialSlots[index].materialInfo.fishNeededForTrade[i].materialInfo.materialUIImage;
            itemsToTradeMaterialHolders[i].amountText.text = materialSlots[index].materialInfo.fishNeededForTrade[i].amount.ToString();
        }
        // Holders beyond this offer's fish count are hidden, so costs left over from an earlier
        // offer with more fish types don't stay visible.
        for (int i = materialSlots[index].materialInfo.fishNeededForTrade.Count; i < itemsToTradeMaterialHolders.Count; i++)
        {
            itemsToTradeMaterialHolders[i].gameObject.SetActive(false);
        }

        // While an offer is selected the gamepad drives the quantity instead of page turning.
        // TradeItem switches this back after a recipe or design trade.
        turnPageLeftGamepadController.SetActive(false);
        turnPageRightGamepadController.SetActive(false);
        quantityGamepadControllers.SetActive(true);
    }

    public override void TradeItem()
    {
        if (!isItemSelected)
        {
            return;
        }
        MaterialInfo offer = GetSelectedOffer();
        // Only plain materials are bought in bulk. Recipes and designs always count as one unit,
        // whatever quantity is shown.
        int tradeAmount = offer.materialType == MaterialType.Material ? materialAmount : 1;

        // Every fish cost is checked before anything is deducted, so a trade that lacks one fish
        // type leaves the stock untouched. Example: 3 of a fish per unit at quantity 4 costs 12;
        // with 10 saved, the notification shows and the method returns.
        for (int i = 0; i < offer.fishNeededForTrade.Count; i++)
        {
            if (SaveStateManager.instance.LoadMaterialAmount(offer.fishNeededForTrade[i].materialInfo.materialID) < offer.fishNeededForTrade[i].amount * tradeAmount)
            {
                villageUIManager.ShowNotification(notEnoughMaterials.GetLocalizedString(), true);
                return;
            }
        }

        // Second pass: each reduced fish count is saved and pushed to the village UI.
        for (int i = 0; i < offer.fishNeededForTrade.Count; i++)
        {
            int amount = SaveStateManager.instance.LoadMaterialAmount(offer.fishNeededForTrade[i].materialInfo.materialID);
            int cost = offer.fishNeededForTrade[i].amount * tradeAmount;
            SaveStateManager.instance.SaveMaterialInfo(offer.fishNeededForTrade[i].materialInfo.materialID, amount - cost);
            villageUIManager.UpdateMaterialAmount(offer.fishNeededForTrade[i].materialInfo.materialID, amount - cost);
        }

        if (offer.materialType == MaterialType.Material)
        {
            int currentAmount = SaveStateManager.instance.LoadMaterialAmount(offer.materialID);
            int totalAmount = currentAmount + materialAmount;
            SteamStatsManager.instance.EarnMaterialAmountAchievement(totalAmount);
            SaveStateManager.instance.SaveMaterialInfo(offer.materialID, totalAmount);
            // A count above zero means the material already has an entry in the village UI, so
            // that entry is updated; otherwise a new entry is added.
            if (currentAmount > 0)
            {
                villageUIManager.UpdateMaterialAmount(offer.materialID, totalAmount);
            }
            else
            {
                villageUIManager.AddNewMaterial(offer, totalAmount);
            }
        }
        else if (offer.materialType == MaterialType.Recipe)
        {
            (offer as CollectibleRecipe).DiscoverRecipe();
            // After a discovery the offer list is rebuilt and the selection is cleared, because
            // the selected slot may now hold a different offer. Controls go back to page turning.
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
            (offer as CollectibleDesign).DiscoverStatue();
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
        // Reached on every trade that passes the stock check, but not when that check fails.
        soundEffectsManager.PlaySound("event:/SFX/UI/Gold_Spent");
    }

    public override void IncreaseMaterialAmount(int amount)
    {
        if (!isItemSelected)
        {
            return;
        }
        MaterialInfo offer = GetSelectedOffer();

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Increase");

        // Capped at 99999. Each cost label becomes the per-unit cost times the quantity; for
        // example, 3 per unit at quantity 5 shows 15.
        materialAmount += amount;
        if (materialAmount > 99999)
        {
            materialAmount = 99999;
        }
        materialAmountText.text = materialAmount.ToString();

        for (int i = 0; i < offer.fishNeededForTrade.Count; i++)
        {
            itemsToTradeMaterialHolders[i].gameObject.SetActive(true);
            itemsToTradeMaterialHolders[i].amountText.text = (offer.fishNeededForTrade[i].amount * materialAmount).ToString();
        }
    }

    public override void DecreaseMaterialAmount(int amount)
    {
        if (!isItemSelected)
        {
            return;
        }
        MaterialInfo offer = GetSelectedOffer();

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Decrease");

        // Never drops below 1, so a trade always buys at least one unit.
        materialAmount -= amount;

        if (materialAmount < 1)
        {
            materialAmount = 1;
        }
        materialAmountText.text = materialAmount.ToString();

        for (int i = 0; i < offer.fishNeededForTrade.Count; i++)
        {
            itemsToTradeMaterialHolders[i].gameObject.SetActive(true);
            itemsToTradeMaterialHolders[i].amountText.text = (offer.fishNeededForTrade[i].amount * materialAmount).ToString();
        }
    }
}
