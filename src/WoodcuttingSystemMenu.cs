/*
 * Woodcutting version of the gathering menu, reading and writing the woodcutting save data. The
 * first open loads the slot count and the max amount and per-run texts, sets up area selection and
 * the slots, and selects the first slot. Later opens redo that setup only when newContentUnlocked
 * is set. Closing saves the slots before the base close runs.
 */
using UnityEngine;
using TMPro;

public class WoodcuttingSystemMenu : GatheringSystemMenu
{
    public override SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>> GetGatheringSavedData()
    {
        return SaveStateManager.instance.LoadWoodcuttingSavedData();
    }

    public override int LoadGatheringMaxAmount()
    {
        return SaveStateManager.instance.LoadWoodcuttingSystemMaxAmount();
    }

    public override void InitializeGatheringSystemMenu()
    {
        if (isInitialized == false)
        {
            amountOfSlotsUnlocked = SaveStateManager.instance.LoadWoodcuttingSystemSlotsUnlocked();

            maxAmountText.text = SaveStateManager.instance.LoadWoodcuttingSystemMaxAmount().ToString();
            amountPerRunText.text = SaveStateManager.instance.LoadWoodcuttingSystemAmountPerRun().ToString() + " " + perRunLocalizedString.GetLocalizedString();
            selectAreaMenu.InitializeAreaSelectionMenu();

            InitializeSlots();

            currentIndex = 0;
            menuSlots[0].SelectSlot();

            isInitialized = true;
        }
        else
        {
            if (newContentUnlocked == true)
            {
                newContentUnlocked = true;
                amountOfSlotsUnlocked = SaveStateManager.instance.LoadWoodcuttingSystemSlotsUnlocked();

                maxAmountText.text = SaveStateManager.instance.LoadWoodcuttingSystemMaxAmount().ToString();
                amountPerRunText.text = SaveStateManager.instance.LoadWoodcuttingSystemAmountPerRun().ToString() + " " + perRunLocalizedString.GetLocalizedString();
                selectAreaMenu.InitializeAreaSelectionMenu();

                InitializeSlots();
            }
        }
    }

    public override void PlayOpeningSound()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/Woodcutting_Open");
    }

    public override void CloseMenu()
    {
        // The manager is refreshed right after saving, so the next run's gathering works on the
        // slots as just edited.
        SaveStateManager.instance.SaveWoodcuttingSystemVariables(menuSlots);
        WoodcuttingSystemManager.instance.UpdateWoodcuttingSystem();
        
        base.CloseMenu();

        // Hides the area selection panel if it was left open when the menu closed.
        if (isSelectAreaMenuActive == true)
        {
            selectAreaMenu.HideUI();
            isSelectAreaMenuActive = false;
        }
    }

    public override void ActivateSubMenu()
    {
        // Reselects the current slot, keeping the highlight in step with currentIndex.
        menuSlots[currentIndex].SelectSlot();
        soundEffectsManager.PlaySound("event:/SFX/UI/Woodcutting_Open");
    }
}
