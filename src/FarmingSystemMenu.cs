/*
 * Farming version of the gathering submenu. It points the shared base menu at the farming save
 * data and maximum, fills the maximum, per-run and double-harvest texts, and saves the slot
 * choices on close. The first initialization builds everything. Later calls rebuild only when new
 * content was flagged, and they keep the current selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Components;

public class FarmingSystemMenu : GatheringSystemMenu
{

    public TextMeshProUGUI doubleHarvestChanceText;

    public override SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>> GetGatheringSavedData()
    {

        return SaveStateManager.instance.LoadFarmingSavedData();

    }

    public override int LoadGatheringMaxAmount()
    {

        return SaveStateManager.instance.LoadFarmingSystemMaxAmount();

    }

    public override void InitializeGatheringSystemMenu()
    {

        if (!isInitialized)
        {

            amountOfSlotsUnlocked = SaveStateManager.instance.LoadFarmingSystemSlotsUnlocked();

            maxAmountText.text = SaveStateManager.instance.LoadFarmingSystemMaxAmount().ToString();

            amountPerRunText.text = SaveStateManager.instance.LoadFarmingSystemAmountPerRun().ToString() + " " + perRunLocalizedString.GetLocalizedString();

            // The stored chance is a fraction, so 0.15 becomes 15 and is formatted with no
            // decimals as 15%.
            doubleHarvestChanceText.text = (SaveStateManager.instance.LoadFarmingSystemDoubleChance() * 100).ToString("F0") + "%";

            selectAreaMenu.InitializeAreaSelectionMenu();

            InitializeSlots();

            // Only the first initialization resets the cursor to slot 0. The refresh branch below
            // keeps currentIndex.
            currentIndex = 0;
            menuSlots[0].SelectSlot();

            isInitialized = true;

        }
        else
        {

            if (newContentUnlocked)
            {
                newContentUnlocked = false;
                amountOfSlotsUnlocked = SaveStateManager.instance.LoadFarmingSystemSlotsUnlocked();

                maxAmountText.text = SaveStateManager.instance.LoadFarmingSystemMaxAmount().ToString();

                amountPerRunText.text = SaveStateManager.instance.LoadFarmingSystemAmountPerRun().ToString() + " " + perRunLocalizedString.GetLocalizedString();

                doubleHarvestChanceText.text = (SaveStateManager.instance.LoadFarmingSystemDoubleChance() * 100).ToString("F0") + "%";

                selectAreaMenu.InitializeAreaSelectionMenu();

                InitializeSlots();
            }

        }

    }

    public override void PlayOpeningSound()
    {

        soundEffectsManager.PlaySound("event:/SFX/UI/Farm_Open");

    }

    public override void CloseMenu()
    {

        // Slots are saved before the manager reloads, so FarmingSystemManager rebuilds its list
        // from the choices just made.
        SaveStateManager.instance.SaveFarmingSystemVariables(menuSlots);

        FarmingSystemManager.instance.UpdateFarmingSystem();

        base.CloseMenu();

        if (isSelectAreaMenuActive)
        {

            selectAreaMenu.HideUI();

            isSelectAreaMenuActive = false;

        }

    }

    /// <summary>
    /// Activating the submenu returns focus to the slot selected last.
    /// </summary>
    public override void ActivateSubMenu()
    {

        menuSlots[currentIndex].SelectSlot();

    }

}
