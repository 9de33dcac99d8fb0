/*
 * Sets the selector's unlocked area count to the saved number of unlocked crops.
 */
using UnityEngine;

public class FarmingCropSelectionMenu : GatheringAreaSelectionMenu
{
    public override void InitializeAreasUnlocked()
    {
        amountOfAreasUnlocked = SaveStateManager.instance.LoadAmountOfCropsUnlocked();
    }
}
