/*
 * Overlay menu of village systems: a vertical option list whose entries each own a BuildingSubMenu
 * at the same index. Moving up or down picks an option and shows its submenu through
 * SelectCategory; a submit enters that submenu, after which cursor, page, trigger and submit input
 * go to it until a cancel backs out. Show and hide set isChangingScene, which blocks input until
 * TransitionFinished clears it. Closing from the top level is handed to the character-select
 * screen manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class VillageSystemsMenu : MenuUIOptionManager
{
    public Animator animator;
    public List<BuildingSubMenu> subMenus = new List<BuildingSubMenu>();
    public CharacterSelectionScreenManager characterSelectScreenManager;
    public bool isInsideRun;

    private bool isHiding = false;

    /// <summary>
    /// True once a submit has entered the current submenu; while set, input goes to
    /// subMenus[selectedCategoryIndex] instead of the option list.
    /// </summary>
    private bool isSubMenuSelected = false;
    private int selectedCategoryIndex = 0;

    // Start is called before the first frame update
    void Start()
    {
        // -1 marks no option selected yet; SetSelectedOption turns it into 0 and prepares submenu
        // 0 on its first call.
        currentIndex = -1;
    }

    public void InitializeMenu()
    {
        // Option 0 follows the food unlock and option 1 the blessing unlock; a locked one is
        // deactivated and hidden, and option 0 is selected only when food is unlocked.
        if(!SaveStateManager.instance.IsFoodSystemUnlocked())
        {
            options[0].ToggleOptionActivation(false);
            options[0].gameObject.SetActive(false);
        }
        else
        {
            SetSelectedOption(0);
            SelectCategory(0);
        }

        if(!SaveStateManager.instance.IsBlessingSystemUnlocked())
        {
            options[1].ToggleOptionActivation(false);
            options[1].gameObject.SetActive(false);
        }
    }

    public void ShowMenu()
    {
        gameObject.SetActive(true);

        isChangingScene = true;
        animator.Play("Show");

        // With option 0 deactivated the menu starts on option 1 and shows its submenu instead.
        if (options[0].isDeactivated)
        {
            if (!selectedByGamepad)
            {
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
            }
            else
            {
                selectedByGamepad = false;
            }

            subMenus[0].gameObject.SetActive(false);

            currentIndex = 1;
            options[currentIndex].ToggleSelection(true);
            selector.transform.position = new Vector3(selector.transform.position.x, options[currentIndex].transform.position.y, 0);
            SelectCategory(1);
        }
    }

    public void HideMenu()
    {
        isChangingScene = true;
        isHiding = true;
        animator.Play("Hide");
    }

    /// <summary>
    /// Ends the input block after a show or hide; after a hide it also deactivates the object.
    /// </summary>
    public void TransitionFinished()
    {
        isChangingScene = false;

        if(isHiding)
        {
            isHiding = false;
            gameObject.SetActive(false);
        }
    }

    public override void MoveCursorUp()
    {
        if(isSubMenuSelected)
        {
            subMenus[selectedCategoryIndex].MoveSelectorUp();
            return;
        }

        // Wraps around: from option 0 the search starts at options.Count minus 1. Deactivated
        // options are skipped, and if none qualifies the selection stays; SelectCategory runs
        // either way.
        int index = currentIndex;

        if(currentIndex - 1 < 0)
        {
            index = options.Count;
        }

        for (int i = index - 1; i >= 0; i--)
        {
            if (!options[i].isDeactivated)
            {
                SetSelectedOption(i);
                break;
            }
        }

        selectedByGamepad = true;
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");

        SelectCategory(currentIndex);
    }

    public override void MoveCursorDown()
    {
        if(isSubMenuSelected)
        {
            subMenus[selectedCategoryIndex].MoveSelectorDown();
            return;
        }

        int index = currentIndex;

        // From the last option index becomes -1, so the search restarts at 0.
        if (currentIndex + 1 >= options.Count)
        {
            index = -1;
        }

        for (int i = index + 1; i < options.Count; i++)
        {
            if (!options[i].isDeactivated)
            {
                SetSelectedOption(i);
                break;
            }
        }

        selectedByGamepad = true;
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");

        SelectCategory(currentIndex);
    }

    public override void MoveCursorLeft()
    {
        if(isSubMenuSelected)
        {
            subMenus[selectedCategoryIndex].MoveSelectorLeft();
        }
    }

    public override void MoveCursorRight()
    {
        if(isSubMenuSelected)
        {
            subMenus[selectedCategoryIndex].MoveSelectorRight();
        }
    }

    public void OnTurnPageLeft(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        if (isSubMenuSelected && context.performed)
        {
            subMenus[selectedCategoryIndex].TurnPageLeft();
        }
    }

    public void OnTurnPageRight(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        if (isSubMenuSelected && context.performed)
        {
            subMenus[selectedCategoryIndex].TurnPageRight();
        }
    }

    public void OnLeftTriggerPressed(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        if(isSubMenuSelected && context.performed)
        {
            subMenus[selectedCategoryIndex].OnLeftTriggerPressed();
        }
    }

    public void OnRightTriggerPressed(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        if (isSubMenuSelected && context.performed)
        {
            subMenus[selectedCategoryIndex].OnRightTriggerPressed();
        }
    }

    public override void OnSubmit(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        if (context.performed)
        {
            // The first submit enters the chosen submenu, opening and activating it and removing
            // its out-of-context overlay; later submits pass into the submenu.
            if (isSubMenuSelected)
            {
                subMenus[selectedCategoryIndex].OnSelectUI();
            }
            else
            {
                isSubMenuSelected = true;
                subMenus[selectedCategoryIndex].OpenMenu();
                subMenus[selectedCategoryIndex].ActivateSubMenu();
                subMenus[selectedCategoryIndex].ToggleOutOfContextOverlay(false);

                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
            }
        }
    }

    public override void OnCancel(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        if (context.performed)
        {
            // Inside a submenu, cancel restores its overlay and backs out to the option list; at
            // the top level the screen manager closes the menu through UpdateSystems and HideMenu.
            if(isSubMenuSelected)
            {
                subMenus[selectedCategoryIndex].ToggleOutOfContextOverlay(true);
                subMenus[selectedCategoryIndex].OnGoBack();
                subMenus[selectedCategoryIndex].DeactivateSubMenu();
                isSubMenuSelected = false;
            }
            else
            {
                characterSelectScreenManager.CloseVilageSystemsMenu();
            }

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");
        }
    }

    public void UpdateSystems()
    {
        for (int i = 0; i < subMenus.Count; i++)
        {
            subMenus[i].CloseMenu();
        }
    }

    public override void SetSelectedOption(int index)
    {
        if (currentIndex == index)
        {
            return;
        }

        // On the first call currentIndex moves from -1 to 0 and submenu 0 is prepared, so the
        // deselect below has a valid index; -1 to 1 deselects option 0, then selects 1.
        if(currentIndex == -1)
        {
            currentIndex = 0;
            subMenus[0].gameObject.SetActive(true);
            subMenus[0].InitializeSubMenu();
        }

        // The hover sound plays unless selectedByGamepad is set, in which case the flag is cleared
        // instead.
        if (!selectedByGamepad)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
        }
        else
        {
            selectedByGamepad = false;
        }

        options[currentIndex].ToggleSelection(false);

        currentIndex = index;
        options[currentIndex].ToggleSelection(true);
        selector.transform.position = new Vector3(selector.transform.position.x, options[currentIndex].transform.position.y, 0);
    }

    public void SelectCategory(int index)
    {
        // Loops over options.Count but indexes subMenus, so subMenus needs at least as many
        // entries. The chosen submenu is shown, initialized and opened with its inner menu closed;
        // all others are closed and hidden.
        for (int i = 0; i < options.Count; i++)
        {
            if (i == index)
            {
                subMenus[i].gameObject.SetActive(true);
                subMenus[i].InitializeSubMenu();
                subMenus[i].OpenMenu();
                subMenus[i].CloseInnerMenu();

                selectedCategoryIndex = i;
            }
            else
            {
                subMenus[i].CloseMenu();
                subMenus[i].gameObject.SetActive(false);
            }
        }
    }

    public void ToggleOutOfContextMenus(bool isActive)
    {
        for (int i = 0; i < subMenus.Count; i++)
        {
            subMenus[i].ToggleOutOfContextOverlay(isActive);
        }

        // When overlays are turned on, the submenu in use has its overlay cleared again so it
        // stays uncovered.
        if(isActive)
        {
            if(isSubMenuSelected)
            {
                subMenus[selectedCategoryIndex].ToggleOutOfContextOverlay(false);
            }
        }
    }
}
