/*
 * Runs a building sub-menu of gathering slots: each slot gets a gathering area, fills with
 * materials and is later emptied into the saved stock. Subclasses supply the saved slot data, the
 * per-slot maximum and their setup through the virtual hooks, and OpenMenu rebuilds the slots from
 * that data. isSelectAreaMenuActive routes input. While it is false, the selectors move over
 * menuSlots in steps of one or three. While it is true, vertical moves and page turns go to the
 * nested GatheringAreaSelectionMenu, and confirming gives its selected area to the slot at
 * currentIndex.
 */
using FMODUnity;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class GatheringSystemMenu : BuildingSubMenu
{
    public List<WoodcuttingSlot> menuSlots = new();
    public GatheringAreaSelectionMenu selectAreaMenu;
    public SoundEffectsManager soundEffectsManager;
    public TextMeshProUGUI maxAmountText;
    public TextMeshProUGUI amountPerRunText;
    public LocalizedString perRunLocalizedString;

    protected int amountOfSlotsUnlocked;
    protected bool isSelectAreaMenuActive;
    protected bool isInitialized;
    protected bool newContentUnlocked;
    protected int currentIndex;

    #region SetupData

    // Used to configure which amount of slots will be unlocked.
    public override void InitializeSubMenu()
    {
        // This delegates to InitializeGatheringSystemMenu, which is empty in this class, so the
        // setup comes from subclasses.
        InitializeGatheringSystemMenu();
    }

    #endregion

    #region VirtualMethods

    public virtual void InitializeGatheringSystemMenu() { }

    #endregion

    public void SetNewContentUnlocked()
    {
        newContentUnlocked = true;
    }

    #region SaveStuff

    /// <summary>
    /// InitializeSlots reads the outer keys as positions 0 to Count - 1. Inner keys are area IDs,
    /// with -1 for a slot without an area, and the innermost values are gathered amounts. The base
    /// returns null, so InitializeSlots needs an override that returns a dictionary.
    /// </summary>
    public virtual SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>> GetGatheringSavedData()
    {
        // Return savedData dictionary here.
        return null;
    }

    public virtual int LoadGatheringMaxAmount()
    {
        // Return the max amount of gathered materials per slot here.
        return 0;
    }

    public virtual void InitializeSlots()
    {
        int slotIndex = 0;
        SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>> savedData = GetGatheringSavedData();

        // Each inner entry takes the next menu slot in order. With two entries under key 0 and one
        // under key 1, menu slots 0, 1 and 2 are unlocked and filled, so menuSlots must hold at
        // least that many.
        for (int buildingIndex = 0; buildingIndex < savedData.Count; buildingIndex++)
        {
            foreach (var entry in savedData[buildingIndex])
            {
                menuSlots[slotIndex].Unlock();

                // If the slot has been used, initialize with it's saved information.
                if (entry.Key != -1)
                {
                    menuSlots[slotIndex].SetGatheringArea(selectAreaMenu.GetAreaInfoByID(entry.Key));

                    // Amounts are gathered in the dictionary's enumeration order, and
                    // CollectMaterialsFromSlot later pairs them by position with the area's
                    // collectableMaterials.
                    List<int> gatheredMaterialAmount = new();

                    foreach (var materialInfo in entry.Value)
                    {
                        gatheredMaterialAmount.Add(materialInfo.Value);
                    }

                    menuSlots[slotIndex].SetMaterialQuantities(gatheredMaterialAmount);

                    // Check if it's already full.
                    if (gatheredMaterialAmount[0] < LoadGatheringMaxAmount())
                    {
                        // Only the first material is compared with LoadGatheringMaxAmount: with a
                        // maximum of 50, an amount of 49 keeps the slot Gathering and 50 or more
                        // marks it Full. At least one amount must be present.
                        menuSlots[slotIndex].SetGatheringSlotState(GatheringSlotState.Gathering);
                    }
                    else
                    {
                        menuSlots[slotIndex].SetGatheringSlotState(GatheringSlotState.Full);
                    }
                }
                else
                {
                    // Key -1 marks an unlocked slot with no area yet, so the slot starts Empty.
                    menuSlots[slotIndex].SetGatheringSlotState(GatheringSlotState.Empty);
                }

                slotIndex++;
            }
        }
    }

    #endregion

    #region BaseSystemActions

    public override void OpenMenu()
    {
        base.OpenMenu();

        InitializeSlots();
    }

    public override void OnSelectUI()
    {
        // If is in the Select Area Menu.
        if (isSelectAreaMenuActive)
        {
            // Confirming in the area menu gives its selected area to the slot that opened it and
            // sets that slot to Gathering.
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

            // Set area in the current slot.
            menuSlots[currentIndex].SetGatheringArea(selectAreaMenu.GetSelectedGatheringArea());
            menuSlots[currentIndex].SetGatheringSlotState(GatheringSlotState.Gathering);

            // Hide select area menu.
            isSelectAreaMenuActive = false;
            selectAreaMenu.HideUI();
        }

        else
        {
            // The left and right selectors can land on locked slots, so confirming checks isLocked
            // before acting.
            if (!menuSlots[currentIndex].isLocked)
            {
                InteractWithSelectedSlot();
            }
        }
    }

    public override void OnGoBack()
    {
        // If is in the Select Area Menu.
        if (isSelectAreaMenuActive)
        {
            selectAreaMenu.HideUI();
            isSelectAreaMenuActive = false;

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");
        }

        else
        {
            // When the area menu is open, Back closes only that menu. Otherwise it hides the whole
            // sub-menu and has villageManager hide the building UI.
            animator.Play("Hide");
            villageManager.HideBuildingUpgradeUI();
        }
    }

    #region UIActions/Buttons

    public override void MoveSelectorLeft()
    {
        if (!isSelectAreaMenuActive)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

            // Remove selection.
            menuSlots[currentIndex].RemoveSelection();

            // Define new index.
            currentIndex--;
            // Left and right wrap around the whole list without skipping locked slots, so left
            // from slot 0 of 9 lands on slot 8.
            if (currentIndex < 0)
            {
                currentIndex = menuSlots.Count - 1;
            }

            // Select the new slot.
            menuSlots[currentIndex].SelectSlot();
        }
    }

    public override void MoveSelectorRight()
    {
        if (!isSelectAreaMenuActive)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

            // Remove selection.
            menuSlots[currentIndex].RemoveSelection();

            // Define new index.
            currentIndex++;
            if (currentIndex >= menuSlots.Count)
            {
                currentIndex = 0;
            }

            // Select the new slot.
            menuSlots[currentIndex].SelectSlot();
        }
    }

    public override void MoveSelectorUp()
    {
        if (!isSelectAreaMenuActive)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverLeft");

            // Save the last index.
            int lastIndex = currentIndex;

            // Define new index.
            currentIndex -= 3;
            // Up moves back three slots and clamps at 0 instead of wrapping: slot 4 goes to 1, and
            // slot 1 goes to 0. Both branches do the same work and differ only in the target
            // index.
            if (currentIndex < 0)
            {
                currentIndex = 0;

                // Remove selection.
                menuSlots[lastIndex].RemoveSelection();

                // Select the new slot.
                menuSlots[currentIndex].SelectSlot();
            }
            else
            {
                // Remove selection.
                menuSlots[lastIndex].RemoveSelection();

                // Select the new slot.
                menuSlots[currentIndex].SelectSlot();
            }
        }
        else
        {
            // While the area menu is open, vertical moves go to it, and left and right do nothing.
            selectAreaMenu.MoveSelectorUp();
        }
    }

    public override void MoveSelectorDown()
    {
        if (!isSelectAreaMenuActive)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MapMenu_HoverRight");

            // Save the last index.
            int lastIndex = currentIndex;

            // Define new index.
            currentIndex += 3;
            // Down moves forward three slots and clamps at the last slot: with 9 slots, 4 goes to
            // 7 and 7 goes to 8.
            if (currentIndex >= menuSlots.Count)
            {
                // Remove selection.
                menuSlots[lastIndex].RemoveSelection();

                // Select the new slot.
                currentIndex = menuSlots.Count - 1;
                menuSlots[currentIndex].SelectSlot();
            }
            else
            {
                // Remove selection.
                menuSlots[lastIndex].RemoveSelection();

                // Select the new slot.
                menuSlots[currentIndex].SelectSlot();
            }
        }
        else
        {
            selectAreaMenu.MoveSelectorDown();
        }
    }

    public override void DeactivateSubMenu()
    {
        // The grid highlight is cleared and an open area menu is closed, so deactivation leaves no
        // nested state behind.
        menuSlots[currentIndex].RemoveSelection();

        if (isSelectAreaMenuActive)
        {
            selectAreaMenu.HideUI();
            isSelectAreaMenuActive = false;
        }
    }

    public override void TurnPageRight()
    {
        if (isSelectAreaMenuActive)
        {
            selectAreaMenu.TurnPageRight();
        }
    }

    public override void TurnPageLeft()
    {
        if (isSelectAreaMenuActive)
        {
            selectAreaMenu.TurnPageLeft();
        }
    }

    #endregion

    #endregion

    #region PublicActions

    public void SelectGatheringSlot(int index)
    {
        // Pointer path: it ignores locked slots, moves the highlight and currentIndex to the
        // clicked slot, then runs the same interaction as confirming.
        if (menuSlots[index].isLocked) { return; }

        // Remove selection from the last selected.
        menuSlots[currentIndex].RemoveSelection();

        // Select the new slot.
        menuSlots[index].SelectSlot();

        currentIndex = index;

        // Executes the action for the current slot.
        InteractWithSelectedSlot();
    }

    /// <summary>
    /// Sets isSelectAreaMenuActive to false, as OnSelectUI does.
    /// </summary>
    public void SelectGatheringAreaSlot(int index)
    {
        // The area menu's currentIndex is updated first, so GetSelectedGatheringArea returns the
        // clicked area.
        selectAreaMenu.SelectGatheringAreaSlot(index);
        menuSlots[currentIndex].SetGatheringArea(selectAreaMenu.GetSelectedGatheringArea());
        menuSlots[currentIndex].SetGatheringSlotState(GatheringSlotState.Gathering);

        // Hide select area menu.
        isSelectAreaMenuActive = false;
        selectAreaMenu.HideUI();
    }

    #endregion

    #region PrivateActions

    protected virtual void InteractWithSelectedSlot()
    {
        // Empty and Idle slots open the area menu. A Gathering slot with nothing gathered yet
        // opens it too, so its area can be changed. Any other Gathering slot, and any Full slot,
        // is collected, reset and set to Idle.
        switch (menuSlots[currentIndex].currentState)
        {
            case GatheringSlotState.Empty:
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

                isSelectAreaMenuActive = true;
                selectAreaMenu.ShowUI();

                break;

            case GatheringSlotState.Idle:
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

                isSelectAreaMenuActive = true;
                selectAreaMenu.ShowUI();
                break;

            case GatheringSlotState.Gathering:
                // If the slot is not filled with any material.
                if (menuSlots[currentIndex].collectedMaterialsAmount[0] == 0)
                {
                    // Only the first material's amount is tested, the same test InitializeSlots
                    // uses for fullness.
                    soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

                    isSelectAreaMenuActive = true;
                    selectAreaMenu.ShowUI();

                    break;
                }

                CollectMaterialsFromSlot();

                // Reset collected info and change State.
                menuSlots[currentIndex].ResetMaterialQuantities();
                menuSlots[currentIndex].SetGatheringSlotState(GatheringSlotState.Idle);

                if (isSelectAreaMenuActive)
                {
                    // If the area menu is open, it is closed so that input returns to the slot
                    // grid.
                    selectAreaMenu.HideUI();
                    isSelectAreaMenuActive = false;
                }

                break;

            case GatheringSlotState.Full:

                CollectMaterialsFromSlot();

                // Reset collected info and change State.
                menuSlots[currentIndex].ResetMaterialQuantities();
                menuSlots[currentIndex].SetGatheringSlotState(GatheringSlotState.Idle);

                if (isSelectAreaMenuActive)
                {
                    selectAreaMenu.HideUI();
                    isSelectAreaMenuActive = false;
                }
                break;
        }
    }

    protected virtual void CollectMaterialsFromSlot() {
        // Each collectable material is paired with the collectedMaterialsAmount entry at the same
        // index, so the amounts must follow that order and be at least as many. Each total is
        // saved and shown: 12 saved plus 5 collected stores 17.
        for (int i = 0; i < menuSlots[currentIndex].currentGatheringArea.collectableMaterials.Count; i++)
        {
            int materialID = menuSlots[currentIndex].currentGatheringArea.collectableMaterials[i].materialID;

            // Add collected amount to saved materials.
            int savedMaterialAmount = SaveStateManager.instance.LoadMaterialAmount(materialID);
            int totalMaterialAmount = savedMaterialAmount + menuSlots[currentIndex].collectedMaterialsAmount[i];

            SaveStateManager.instance.SaveMaterialInfo(materialID, totalMaterialAmount);
            villageUIManager.UpdateMaterialAmount(materialID, totalMaterialAmount);
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/Gather Material");
    }

    #endregion
}
