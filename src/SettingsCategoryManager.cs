/*
 * Runs one settings category as a vertical list whose entries in options each pair with a
 * horizontal picker at the same index in innerOptions. Up and down go through SetSelectedOption,
 * which moves the highlight and the picker's selector together and fills the shared name and
 * description labels. Left, right and submit go to the picker at currentIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Localization;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class SettingsCategoryManager : MenuUIOptionManager
{

    [Header("Components")]
    public TextMeshProUGUI optionNameText;

    public TextMeshProUGUI optionDescriptionText;

    public LocalizedString localizedName, localizedDescription;

    public string categoryName;

    public string categoryDescription;

    /// <summary>
    /// Subclasses set this while a nested panel is open, and the settings screen then forwards
    /// cancel here instead of leaving the category.
    /// </summary>
    public bool isInsideSubmenu;

    [Header("Inner Options")]
    public List<SettingsMenuUIOptionManager> innerOptions = new List<SettingsMenuUIOptionManager>();

    protected bool isInitialized;

    /// <summary>
    /// Empty here; the settings screen calls it whenever it activates this category, so overrides
    /// refresh their shown values.
    /// </summary>
    public virtual void DefineCategoryInitialValues()
    {
    }


    public override void SetSelectedOption(int index)
    {
        if (currentIndex == index)
        {
            return;
        }

        // -1 means nothing has been chosen yet; treating it as 0 lets the steps below clear option
        // 0 instead of indexing -1.
        if (currentIndex == -1)
        {
            currentIndex = 0;
        }

        options[currentIndex].ToggleSelection(false);
        // innerOptions must be at least as long as options, because the same index reaches both
        // lists.
        innerOptions[currentIndex].ToggleSelector(false);

        currentIndex = index;
        options[currentIndex].ToggleSelection(true);

        optionNameText.text = options[currentIndex].GetComponent<SettingsOptionInfo>().localizedName.GetLocalizedString();
        optionDescriptionText.text = options[currentIndex].GetComponent<SettingsOptionInfo>().localizedDescription.GetLocalizedString();
        innerOptions[currentIndex].ToggleSelector(true);
        selector.transform.position = new Vector3(selector.transform.position.x, options[currentIndex].transform.position.y, 0);
    }

    public override void MoveCursorLeft()
    {
        innerOptions[currentIndex].MoveCursorLeft();
    }

    public override void MoveCursorRight()
    {
        innerOptions[currentIndex].MoveCursorRight();
    }

    public override void OnSubmit(InputAction.CallbackContext context)
    {
        innerOptions[currentIndex].OnSubmit();
    }
}
