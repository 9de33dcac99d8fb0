/*
 * Drives the controls page of the settings screen, which has an outer list of options and two
 * rebinding submenus, one for keyboard and one for gamepad, held in innerOptions slots 0 and 1.
 * The two selection flags decide where navigation, submit and cancel go: to the open submenu's
 * inner list or to the outer options. A rebind is bracketed by InitiateBinding and FinishRebind,
 * and while it runs the navigation, submit and cancel handlers return early. Restoring defaults
 * clears binding overrides on the shared input asset and deletes the saved "rebinds" preference.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Steamworks;

public class ControlsSettingsCategoryManager : SettingsCategoryManager
{
    /// <summary>
    /// Shown only when neither submenu is open; the three panels are switched together, so after
    /// each menu change exactly one of them is active.
    /// </summary>
    public GameObject noMenuSelectedPanel;
    public GameObject keyboardRebindMenu;
    public GameObject gamepadRebindMenu;

    public InputActionAsset inputActions;

    /// <summary>
    /// At most one of these two flags is true, because both Select methods refuse to run while
    /// either is set.
    /// </summary>
    private bool isKeyboardMenuSelected = false;
    private bool isGamepadMenuSelected = false;
    private bool isRebindInProcess = false;
    /// <summary>
    /// Set when a binding starts so that the next submit or cancel press is consumed; FinishRebind
    /// leaves it set, so whichever of those handlers runs next clears it.
    /// </summary>
    private bool ignoreNextInput = false;

    public override void DefineCategoryInitialValues()
    {
        base.DefineCategoryInitialValues();

        isKeyboardMenuSelected = false;
        isGamepadMenuSelected = false;

        noMenuSelectedPanel.SetActive(true);
        keyboardRebindMenu.SetActive(false);
        gamepadRebindMenu.SetActive(false);

        isInitialized = true;
    }

    /// <summary>
    /// A currentIndex of -1 means nothing is highlighted yet and is treated as 0 so the deselect
    /// call has a target. For example, moving from -1 to 2 deselects option 0, selects option 2,
    /// fills the name and description texts from its SettingsOptionInfo and moves the selector
    /// there with z forced to 0.
    /// </summary>
    public override void SetSelectedOption(int index)
    {
        if (currentIndex == index) return;

        if(currentIndex == -1) currentIndex = 0;
        
        options[currentIndex].ToggleSelection(false);
        currentIndex = index;
        options[currentIndex].ToggleSelection(true);

        optionNameText.text = options[currentIndex].GetComponent<SettingsOptionInfo>().localizedName.GetLocalizedString();
        optionDescriptionText.text = options[currentIndex].GetComponent<SettingsOptionInfo>().localizedDescription.GetLocalizedString();

        selector.transform.position = new Vector3(options[currentIndex].transform.position.x, options[currentIndex].transform.position.y, 0);
    }

    public void SelectKeyboardMenu()
    {
        // Entering is refused while any submenu is open, so a press cannot switch straight from
        // keyboard to gamepad; cancel has to return to the outer list first.
        if (isKeyboardMenuSelected || isGamepadMenuSelected) return;

        isKeyboardMenuSelected = true;
        isGamepadMenuSelected = false;
        isInsideSubmenu = true;

        noMenuSelectedPanel.SetActive(false);
        keyboardRebindMenu.SetActive(true);
        gamepadRebindMenu.SetActive(false);

        // Highlights the first entry of the keyboard list and puts the selector on it.
        innerOptions[0].SelectOption(0);
        selector.transform.position = new Vector3(innerOptions[0].options[0].transform.position.x, innerOptions[0].options[0].transform.position.y, 0);
    }

    public void SelectGamepadMenu()
    {
        if (isKeyboardMenuSelected || isGamepadMenuSelected) return;

        isKeyboardMenuSelected = false;
        isGamepadMenuSelected = true;
        isInsideSubmenu = true;

        noMenuSelectedPanel.SetActive(false);
        keyboardRebindMenu.SetActive(false);
        gamepadRebindMenu.SetActive(true);

        innerOptions[1].SelectOption(0);
        selector.transform.position = new Vector3(innerOptions[1].options[0].transform.position.x, innerOptions[1].options[0].transform.position.y, 0);
    }

    public void GoBackToNoMenuSelected()
    {
        // Does nothing at the outer level; otherwise the selector goes back to the outer option
        // that was highlighted before entering.
        if (!isKeyboardMenuSelected && !isGamepadMenuSelected) return;

        isKeyboardMenuSelected = false;
        isGamepadMenuSelected = false;
        isInsideSubmenu = false;

        noMenuSelectedPanel.SetActive(true);
        keyboardRebindMenu.SetActive(false);
        gamepadRebindMenu.SetActive(false);

        selector.transform.position = new Vector3(options[currentIndex].transform.position.x, options[currentIndex].transform.position.y, 0);
    }

    public override void OnSubmit(InputAction.CallbackContext context)
    {
        if (isRebindInProcess) return;

        if (isRebindInProcess) return;

        // The flag is cleared here, but unlike in OnCancel the press is still handled below.
        if (ignoreNextInput)
        {
            ignoreNextInput = false;
        }

        // Only the performed phase acts, so the started and canceled callbacks of the same press
        // are ignored.
        if (context.performed)
        {
            if (isKeyboardMenuSelected)
            {
                innerOptions[0].OnSubmit();
            }
            else if (isGamepadMenuSelected)
            {
                innerOptions[1].OnSubmit();
            }
            else
            {
                // At the outer level, submit is passed to the highlighted option's OnClick.
                options[currentIndex].OnClick();
            }
        }
    }

    public override void OnCancel(InputAction.CallbackContext context)
    {
        if (isChangingScene) return;

        if (isRebindInProcess) return;

        // Consumes one cancel press after a binding began instead of letting it close the submenu.
        if (ignoreNextInput)
        {
            ignoreNextInput = false;

            return;
        }

        if (context.performed)
        {
            // Cancel only acts inside a submenu; both inner lists are reset whichever one was
            // open, then the panels return to the neutral state.
            if (isKeyboardMenuSelected || isGamepadMenuSelected)
            {
                innerOptions[0].ResetSelectedIndex();
                innerOptions[1].ResetSelectedIndex();

                GoBackToNoMenuSelected();

                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");
            }
        }
    }

    public override void MoveCursorUp()
    {
        if (isRebindInProcess) return;

        // Recorded on every vertical move, even when the move is routed to a submenu.
        selectedByGamepad = true;

        if (isKeyboardMenuSelected)
        {
            innerOptions[0].MoveCursorUp();
        }
        else if (isGamepadMenuSelected)
        {
            innerOptions[1].MoveCursorUp();
        }
        else
        {
            // Wraps around: with 5 options, moving up from index 0 goes to index 4.
            if (currentIndex - 1 < 0)
            {
                SetSelectedOption(options.Count - 1);
            }
            else
            {
                SetSelectedOption(currentIndex - 1);
            }
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
    }
    
    public override void MoveCursorDown()
    {
        if (isRebindInProcess) return;

        selectedByGamepad = true;

        if (isKeyboardMenuSelected)
        {
            innerOptions[0].MoveCursorDown();
        }
        else if (isGamepadMenuSelected)
        {
            innerOptions[1].MoveCursorDown();
        }
        else
        {
            // Wraps the other way: with 5 options, moving down from index 4 goes to index 0.
            if (currentIndex + 1 >= options.Count)
            {
                SetSelectedOption(0);
            }
            else
            {
                SetSelectedOption(currentIndex + 1);
            }
        }

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
    }

    public override void MoveCursorLeft()
    {
        // Horizontal moves only matter inside a submenu; at the outer level they are ignored.
        if (isRebindInProcess) return;

        if (isKeyboardMenuSelected)
        {
            innerOptions[0].MoveCursorLeft();
        }
        else if (isGamepadMenuSelected)
        {
            innerOptions[1].MoveCursorLeft();
        }
    }

    public override void MoveCursorRight()
    {
        if (isRebindInProcess) return;

        if (isKeyboardMenuSelected)
        {
            innerOptions[0].MoveCursorRight();
        }
        else if (isGamepadMenuSelected)
        {
            innerOptions[1].MoveCursorRight();
        }
    }

    public void InitiateBinding()
    {
        isRebindInProcess = true;
        ignoreNextInput = true;
    }

    public void FinishRebind()
    {
        isRebindInProcess = false;
    }

    public void RestoreKeyboardDefault()
    {
        // Removes overrides from every action map in the asset and then deletes the saved
        // "rebinds" preference key.
        foreach (var actionMap in inputActions.actionMaps)
        {
            actionMap.RemoveAllBindingOverrides();
        }

        PlayerPrefs.DeleteKey("rebinds");
    }

    public void RestoreGamepadDefault()
    {
        // Runs the same steps as RestoreKeyboardDefault: overrides are removed from every map and
        // the same key is deleted.
        foreach(var actionMap in inputActions.actionMaps)
        {
            actionMap.RemoveAllBindingOverrides();
        }

        PlayerPrefs.DeleteKey("rebinds");
    }
}
