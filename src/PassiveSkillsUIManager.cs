/*
 * Builds and manages the passive skill icon panel during gameplay. AddPassiveSkillUI creates one
 * icon per skill from the prefab and keeps them in a list whose positions match each icon's index.
 * The tooltip and selector are moved onto the chosen icon, and the layout is rebuilt so the
 * tooltip fits the new text. Keyboard or gamepad navigation treats the list as a grid, where up
 * and down step one index and left and right step skillsPerCollumn. ToggleUI plays Show or Hide
 * animations, and HidingFinished deactivates the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class PassiveSkillsUIManager : MonoBehaviour
{
    public GameObject passiveSkillUIPrefab;
    public Transform passiveSkillsPanel;
    public Animator animator;
    public GameObject selector;

    private List<PassiveSkillUI> passiveSkillsUIs = new List<PassiveSkillUI>();

    public PassiveSkillTooltip tooltip;
    public LocalizedString levelLocalizedLabel;

    public int skillsPerCollumn;

    private bool isHiding;
    /// <summary>
    /// Selected icon for menu navigation. It persists between openings and starts at 0.
    /// </summary>
    private int currentIndex;

    public void ToggleUI(bool isActive)
    {
        if (isActive)
        {
            isHiding = false;
            gameObject.SetActive(true);
            // Restarts the Show animation from the beginning on layer 0, even if it is already
            // playing.
            animator.Play("Show", 0, 0);
        }
        else
        {
            // Selector and tooltip are hidden at once, while the panel stays active until
            // HidingFinished runs.
            selector.SetActive(false);
            tooltip.HideTooltip();
            isHiding = true;
            animator.Play("Hide", 0, 0);
        }
    }

    private void HidingFinished()
    {
        isHiding = false;
        gameObject.SetActive(false);
    }

    public void AddPassiveSkillUI(Sprite passiveSkillSprite,
                                  LocalizedString skillName, LocalizedString skillDescription,
                                  int skillID)
    {
        // The prefab must carry a PassiveSkillUI component.
        GameObject newPassiveSkillGO = Instantiate(passiveSkillUIPrefab, passiveSkillsPanel);
        PassiveSkillUI newPassiveSkill = newPassiveSkillGO.GetComponent<PassiveSkillUI>();
        newPassiveSkill.skillImage.sprite = passiveSkillSprite;
        newPassiveSkill.skillName = skillName;
        newPassiveSkill.skillDescription = skillDescription;
        newPassiveSkill.skillID = skillID;
        // The count taken before the add gives indices 0, 1, 2 and so on, which match list
        // positions.
        newPassiveSkill.index = passiveSkillsUIs.Count;
        passiveSkillsUIs.Add(newPassiveSkill);
    }

    public void UpdatePassiveSkillUILevel(int index, int level)
    {
        // The label is localized when this is called, then followed by a space and the number.
        // Level 3 gives the label plus " 3".
        passiveSkillsUIs[index].skillLevelText.text = levelLocalizedLabel.GetLocalizedString() + " " + level;
    }

    public void UpdatePassiveSkillDescription(int index, LocalizedString skillDescription)
    {
        // Replaces only the reference, and the tooltip shows the new text the next time it is
        // updated.
        passiveSkillsUIs[index].skillDescription = skillDescription;
    }

    public List<PassiveSkillUI> GetUIList()
    {
        // Returns the manager's own list, not a copy.
        return passiveSkillsUIs;
    }

    public void ShowTooltipForSkill(int skillIndex)
    {
        selector.SetActive(true);
        tooltip.UpdateTooltip(passiveSkillsUIs[skillIndex].skillName.GetLocalizedString(),
                              passiveSkillsUIs[skillIndex].skillDescription.GetLocalizedString());
        tooltip.ShowTooltip();
        selector.transform.position = passiveSkillsUIs[skillIndex].transform.position;
        tooltip.transform.position = passiveSkillsUIs[skillIndex].transform.position;
        // Rebuilt after the text and position change, so the tooltip size matches the new text in
        // the same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(tooltip.transform as RectTransform);
    }

    #region passive skills menu in gameplay

    /// <summary>
    /// Reopens on the icon last selected, and needs at least one icon. HasLearnedAPassiveSkill
    /// checks that.
    /// </summary>
    public void ActivatePassivesMenu()
    {
        selector.SetActive(true);
        tooltip.UpdateTooltip(passiveSkillsUIs[currentIndex].skillName.GetLocalizedString(),
                              passiveSkillsUIs[currentIndex].skillDescription.GetLocalizedString());
        tooltip.ShowTooltip();
        selector.transform.position = passiveSkillsUIs[currentIndex].transform.position;
        tooltip.transform.position = passiveSkillsUIs[currentIndex].transform.position;
        LayoutRebuilder.ForceRebuildLayoutImmediate(tooltip.transform as RectTransform);
    }

    public void DeactivatePassivesMenu()
    {
        selector.SetActive(false);
        tooltip.HideTooltip();
    }

    #region Move Selector

    public void MoveSelectorDown()
    {
        currentIndex++;
        // Clamps rather than wrapping: with five icons at index 4, down stays on 4. It steps by
        // list index, so it can pass from one column's end to the next column's start.
        if (currentIndex >= passiveSkillsUIs.Count)
            currentIndex = passiveSkillsUIs.Count - 1;

        tooltip.UpdateTooltip(passiveSkillsUIs[currentIndex].skillName.GetLocalizedString(),
                              passiveSkillsUIs[currentIndex].skillDescription.GetLocalizedString());

        selector.transform.position = passiveSkillsUIs[currentIndex].transform.position;
        tooltip.transform.position = passiveSkillsUIs[currentIndex].transform.position;
        LayoutRebuilder.ForceRebuildLayoutImmediate(tooltip.transform as RectTransform);
    }

    public void MoveSelectorUp()
    {
        currentIndex--;
        // Clamps at the first icon.
        if (currentIndex < 0)
            currentIndex = 0;

        tooltip.UpdateTooltip(passiveSkillsUIs[currentIndex].skillName.GetLocalizedString(),
                              passiveSkillsUIs[currentIndex].skillDescription.GetLocalizedString());

        selector.transform.position = passiveSkillsUIs[currentIndex].transform.position;
        tooltip.transform.position = passiveSkillsUIs[currentIndex].transform.position;
        LayoutRebuilder.ForceRebuildLayoutImmediate(tooltip.transform as RectTransform);
    }

    public void MoveSelectorRight()
    {
        // A jump past the end is undone. With skillsPerCollumn 4 and 10 icons, index 7 becomes 11,
        // which is reverted to 7, while index 5 moves to 9.
        currentIndex += skillsPerCollumn;
        if (currentIndex >= passiveSkillsUIs.Count)
            currentIndex -= skillsPerCollumn;

        tooltip.UpdateTooltip(passiveSkillsUIs[currentIndex].skillName.GetLocalizedString(),
                              passiveSkillsUIs[currentIndex].skillDescription.GetLocalizedString());

        selector.transform.position = passiveSkillsUIs[currentIndex].transform.position;
        tooltip.transform.position = passiveSkillsUIs[currentIndex].transform.position;
        LayoutRebuilder.ForceRebuildLayoutImmediate(tooltip.transform as RectTransform);
    }

    public void MoveSelectorLeft()
    {
        currentIndex -= skillsPerCollumn;
        // A jump before the start is undone: with skillsPerCollumn 4, index 2 becomes -2 and is
        // reverted to 2.
        if (currentIndex < 0)
            currentIndex += skillsPerCollumn;

        tooltip.UpdateTooltip(passiveSkillsUIs[currentIndex].skillName.GetLocalizedString(),
                              passiveSkillsUIs[currentIndex].skillDescription.GetLocalizedString());

        selector.transform.position = passiveSkillsUIs[currentIndex].transform.position;
        tooltip.transform.position = passiveSkillsUIs[currentIndex].transform.position;
        LayoutRebuilder.ForceRebuildLayoutImmediate(tooltip.transform as RectTransform);
    }

    #endregion

    public bool HasLearnedAPassiveSkill()
    {
        // True once any icon has been added, which is the precondition for the menu and selector
        // methods.
        if (passiveSkillsUIs.Count > 0)
        {
            return true;
        }
        return false;
    }

    #endregion
}
