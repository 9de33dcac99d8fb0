/*
 * Reads the number of unlocked fishing areas from the save state for the area selection menu.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Localization;

public class FishingAreaSelectionMenu : GatheringAreaSelectionMenu
{
    public override void InitializeAreasUnlocked()
    {
        amountOfAreasUnlocked = SaveStateManager.instance.LoadAmountOfUnlockedFishingAreas();
    }
}
