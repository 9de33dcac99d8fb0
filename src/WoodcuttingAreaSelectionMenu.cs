/*
 * Area selection menu whose unlocked area count comes from the saved woodcutting progress.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class WoodcuttingAreaSelectionMenu : GatheringAreaSelectionMenu
{
    public override void InitializeAreasUnlocked()
    {
        amountOfAreasUnlocked = SaveStateManager.instance.LoadAmountOfUnlockedWoodcuttingAreas();
    }
}
