/*
 * Fishing version of the gathering menu. It supplies the fishing save data and cap, and shows the
 * fishing stats (cap, per-run amount, big and giant fish chances) beside the slots. The first
 * InitializeGatheringSystemMenu call builds everything and selects slot 0; later calls reload the
 * stats only when new content was flagged.
 */
using UnityEngine;
using TMPro;
using FMODUnity;

public class FishingSystemMenu : GatheringSystemMenu
{
    [Header("References")]
    public TextMeshProUGUI bigFishChanceText;
    public TextMeshProUGUI giantFishChanceText;

    public override SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>> GetGatheringSavedData()
    {
        return SaveStateManager.instance.LoadFishingSavedData();
    }

    public override int LoadGatheringMaxAmount()
    {
        return SaveStateManager.instance.LoadFishingSystemMaxAmount();
    }

    public override void InitializeGatheringSystemMenu()
    {
        if (!isInitialized)
        {
            amountOfSlotsUnlocked = SaveStateManager.instance.LoadFishingSystemSlotsUnlocked();
            maxAmountText.text = SaveStateManager.instance.LoadFishingSystemMaxAmount().ToString();
            amountPerRunText.text = SaveStateManager.instance.LoadFishingSystemAmountPerRun().ToString() + " " + perRunLocalizedString.GetLocalizedString();
            // Chances are stored as fractions and shown as whole percentages; for example, 0.35
            // becomes "35%".
            bigFishChanceText.text = (SaveStateManager.instance.LoadFishingSystemBigFishChance() * 100).ToString("F0") + "%";
            giantFishChanceText.text = (SaveStateManager.instance.LoadFishingSystemGiantFishChance() * 100).ToString("F0") + "%";
            selectAreaMenu.InitializeAreaSelectionMenu();
            InitializeSlots();
            currentIndex = 0;
            menuSlots[0].SelectSlot();
            isInitialized = true;
        }
        else
        {
            if (newContentUnlocked)
            {
                newContentUnlocked = true;
                amountOfSlotsUnlocked = SaveStateManager.instance.LoadFishingSystemSlotsUnlocked();
                maxAmountText.text = SaveStateManager.instance.LoadFishingSystemMaxAmount().ToString();
                amountPerRunText.text = SaveStateManager.instance.LoadFishingSystemAmountPerRun().ToString() + " " + perRunLocalizedString.GetLocalizedString();
                bigFishChanceText.text = (SaveStateManager.instance.LoadFishingSystemBigFishChance() * 100).ToString("F0") + "%";
                giantFishChanceText.text = (SaveStateManager.instance.LoadFishingSystemGiantFishChance() * 100).ToString("F0") + "%";
                selectAreaMenu.InitializeAreaSelectionMenu();
                InitializeSlots();
            }
        }
    }

    /// <summary>
    /// Empty override, so opening this menu plays no sound from here.
    /// </summary>
    public override void PlayOpeningSound()
    {

    }

    public override void CloseMenu()
    {
        // Slot choices are saved before the manager reloads, because UpdateFishingSystem rebuilds
        // its slots from the save.
        SaveStateManager.instance.SaveFishingSystemVariables(menuSlots);
        FishingSystemManager.instance.UpdateFishingSystem();
        base.CloseMenu();
        // Also hides the area picker if it was left open.
        if (isSelectAreaMenuActive)
        {
            selectAreaMenu.HideUI();
            isSelectAreaMenuActive = false;
        }
    }

    public override void ActivateSubMenu()
    {
        menuSlots[currentIndex].SelectSlot();
    }
}
