/*
 * Drives a building sub-menu that lists improvement slots and lets the player pick one. From a
 * slot the player opens either a skill-point panel, which shows the materials for the next level,
 * or that slot's skill tree. isNewSkillPointMenuActive and isSkillTreeMenuActive keep the two
 * panels from being open together, and each input handler checks them to decide whether it acts on
 * the slot list, the open panel or the tree. currentIndex names the selected slot for all
 * handlers. Closing the menu saves each unlocked slot's tree, then writes the save file.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;

public class ImprovingSystemSubMenu : BuildingSubMenu
{
    public List<ImprovementSystemSlot> improvementSlots = new List<ImprovementSystemSlot>();

    public NotificationPanel notificationPanel;
    public NewSkillPointMenu newSkillPointMenu;
    public ImprovementSkillTreeMenu skillTreeMenu;
    public ScrollRect scrollRect;
    public RectTransform contentPanel;
    public SoundEffectsManager soundEffectsManager;

    /// <summary>
    /// Indexed by currentImprovementSystemLevel to get the slot level cap, so it needs an entry for
    /// every system level in use.
    /// </summary>
    public List<int> maxLevelsPerSystemLevel = new List<int>();

    public LocalizedString noSkillPointsNotification;
    public LocalizedString noPreRequisitesNotification;
    public LocalizedString blockedSkillNotification;
    public LocalizedString notEnoughMaterials;

    public bool isNewSkillPointMenuActive;
    public bool isSkillTreeMenuActive;
    public bool isInsideCharacterSelectionScreen;
    public int currentImprovementSystemLevel;

    /// <summary>
    /// Shared by every handler; SelectSlot only moves it to in-range, unlocked slots, so it keeps
    /// the last valid choice.
    /// </summary>
    protected int currentIndex;
    /// <summary>
    /// Set in OpenMenu and cleared in CloseMenu; SelectSlot plays its confirm sound only while this
    /// is true.
    /// </summary>
    protected bool isMenuOpen;

    public override void OpenMenu()
    {
        base.OpenMenu();
        isMenuOpen = true;
    }

    public override void CloseInnerMenu()
    {
        isNewSkillPointMenuActive = false;
        isSkillTreeMenuActive = false;
        // Both panels get HideUI whatever the flags said, and the selected slot's tooltip is
        // hidden because the tree view may have shown it.
        improvementSlots[currentIndex].HideTooltip();
        newSkillPointMenu.HideUI(false);
        skillTreeMenu.HideUI(false);
    }

    public override void CloseMenu()
    {
        isMenuOpen = false;
        // Saving runs before the inner panels are hidden, so changes made while a panel is still
        // open are included.
        SaveSystemInfo();
        CloseInnerMenu();
        base.CloseMenu();
    }

    protected override void HideFinished()
    {
        // Both panel objects are deactivated here; OpenNewSkillPointMenu and OpenSkillTreeMenu
        // reactivate them before showing.
        newSkillPointMenu.gameObject.SetActive(false);
        skillTreeMenu.gameObject.SetActive(false);

        base.HideFinished();
    }

    public void SelectSlot(int index)
    {
        // Out-of-range indexes are dropped, which is how stepping up from slot 0 or down from the
        // last slot leaves the selection in place.
        if (index < 0)
        {
            return;
        }

        if (index > improvementSlots.Count - 1)
        {
            return;
        }

        // A locked slot keeps the selection where it is, and slots beyond it can't be reached by
        // stepping one at a time.
        if (improvementSlots[index].isLocked)
        {
            return;
        }

        // The old slot loses its highlight before currentIndex changes; in the other order the new
        // slot would be cleared instead.
        improvementSlots[currentIndex].RemoveSelection();
        currentIndex = index;
        improvementSlots[index].SelectSlot();

        if (isNewSkillPointMenuActive && !improvementSlots[index].isLocked)
        {
            UpdateNewSkillPointMenu();
        }

        //Sound Playback
        if (isMenuOpen && villageManager.currentControlScheme != "Gamepad")
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
        }
    }
    public void OpenNewSkillPointMenu()
    {
        if (!isNewSkillPointMenuActive)
        {
            //Closes the other menu in case it is open
            if (isSkillTreeMenuActive)
            {
                isSkillTreeMenuActive = false;
                // The tree panel is closed through FinishedHiding rather than HideUI before the
                // skill-point panel is shown.
                skillTreeMenu.FinishedHiding();
            }

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

            newSkillPointMenu.gameObject.SetActive(true);
            bool isMaxLevel = false;
            // Example: with maxLevelsPerSystemLevel [5, 10] and system level 0, a slot at level 5
            // or more shows as max level; at system level 1 it would need level 10.
            if (improvementSlots[currentIndex].GetCurrentLevel() >= maxLevelsPerSystemLevel[currentImprovementSystemLevel])
            {
                isMaxLevel = true;
            }
            newSkillPointMenu.ShowUI(improvementSlots[currentIndex].GetMaterialsForLevelUp(), isMaxLevel);

            isNewSkillPointMenuActive = true;
        }
    }

    /// <summary>
    /// Same max-level test as OpenNewSkillPointMenu, but refreshes the visible panel through
    /// UpdateMaterialInfo instead of showing it again.
    /// </summary>
    protected void UpdateNewSkillPointMenu()
    {
        bool isMaxLevel = false;
        if (improvementSlots[currentIndex].GetCurrentLevel() >= maxLevelsPerSystemLevel[currentImprovementSystemLevel])
        {
            isMaxLevel = true;
        }
        newSkillPointMenu.UpdateMaterialInfo(improvementSlots[currentIndex].GetMaterialsForLevelUp(), isMaxLevel);
    }

    public void OpenSkillTreeMenu()
    {
        if (!isSkillTreeMenuActive)
        {
            if (isNewSkillPointMenuActive)
            {
                isNewSkillPointMenuActive = false;
                newSkillPointMenu.FinishedHiding();
            }

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");

            skillTreeMenu.gameObject.SetActive(true);
            skillTreeMenu.ShowUI();
            isSkillTreeMenuActive = true;
        }
    }

    /// <summary>
    /// Only gamepad users get node 0 preselected; pointer users pick nodes themselves.
    /// </summary>
    public void FinishedShowingSkillTreeMenu()
    {
        if (villageManager.currentControlScheme == "Gamepad")
        {
            improvementSlots[currentIndex].skillTree.SelectNode(0);
        }
    }

    public override void OnSelectUI()
    {
        // Confirm goes to whichever panel is open; with none open it opens the skill-point panel
        // for an unlocked slot.
        if (isNewSkillPointMenuActive)
        {
            IncreaseSkillPoint();
        }
        else if (isSkillTreeMenuActive)
        {
            IncreaseSkillLevel();
        }
        else if (!improvementSlots[currentIndex].isLocked)
        {
            OpenNewSkillPointMenu();
        }
    }

    public override void OnGoBack()
    {
        if (isNewSkillPointMenuActive)
        {
            newSkillPointMenu.HideUI(false);
            isNewSkillPointMenuActive = false;
        }
        else if (isSkillTreeMenuActive)
        {
            improvementSlots[currentIndex].HideTooltip();
            skillTreeMenu.HideUI(false);
            isSkillTreeMenuActive = false;
        }
        else
        {
            // In the character selection screen the full CloseMenu runs, which saves; otherwise
            // the Hide animation plays and the village manager hides the building upgrade UI.
            if (isInsideCharacterSelectionScreen)
            {
                CloseMenu();
            }
            else
            {
                animator.Play("Hide");
                villageManager.HideBuildingUpgradeUI();
            }
        }
    }

    public override void MoveSelectorUp()
    {
        if (isSkillTreeMenuActive)
        {
            improvementSlots[currentIndex].skillTree.MoveSelectorUp();
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverLeft");
            // SelectSlot may reject the move, in which case the snap targets the unchanged slot.
            SelectSlot(currentIndex - 1);
            SnapScrollViewToSlot(improvementSlots[currentIndex].transform as RectTransform);
        }
    }

    public override void MoveSelectorDown()
    {
        if (isSkillTreeMenuActive)
        {
             improvementSlots[currentIndex].skillTree.MoveSelectorDown();
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverRight");
            SelectSlot(currentIndex + 1);
            SnapScrollViewToSlot(improvementSlots[currentIndex].transform as RectTransform);
        }
    }

    public override void MoveSelectorLeft()
    {
        if (isSkillTreeMenuActive)
        {
            improvementSlots[currentIndex].skillTree.MoveSelectorLeft();
        }
    }

    public override void MoveSelectorRight()
    {
        if (isSkillTreeMenuActive)
        {
            improvementSlots[currentIndex].skillTree.MoveSelectorRight();
        }
    }

    public override void OnRightTriggerPressed()
    {
        if (isNewSkillPointMenuActive)
        {
            IncreaseSkillPoint();
        }
    }

    public override void OnRightBumperPressed()
    {
        // Opens the tree only when the skill-point panel is closed and the slot is unlocked.
        if (!isNewSkillPointMenuActive)
        {
            if (!improvementSlots[currentIndex].isLocked)
            {
                OpenSkillTreeMenu();
            }
        }
    }

    public override void OnLeftTriggerPressed()
    {
        if (isSkillTreeMenuActive)
        {
            ResetSkillTree();
        }
    }

    /// <summary>
    /// Empty here; OnSelectUI and OnRightTriggerPressed call it, so spending a point comes from an
    /// override.
    /// </summary>
    public virtual void IncreaseSkillPoint()
    {
        
    }

    public void IncreaseSkillLevel()
    {
        int result = improvementSlots[currentIndex].IncreaseSkillLevel();

        // Result codes: 0 no skill points, 1 success with a confirm sound, 2 missing
        // prerequisites, 3 a blocked skill; any other value does nothing.
        switch (result)
        {
            case 0:
                villageUIManager.ShowNotification(noSkillPointsNotification.GetLocalizedString(), true);
                break;
            case 1:
                soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Confirm");
                break;
            case 2:
                villageUIManager.ShowNotification(noPreRequisitesNotification.GetLocalizedString(), true);
                break;
            case 3:
                villageUIManager.ShowNotification(blockedSkillNotification.GetLocalizedString(), true);
                break;
        }
    }

    public void ResetSkillTree()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/Skill_Refund");
        improvementSlots[currentIndex].ResetSkillTree(currentImprovementSystemLevel);
    }

    public void SaveSystemInfo()
    {
        for (int i = 0; i < improvementSlots.Count; i++)
        {
            // Locked slots are skipped, and the file is written once after the loop rather than
            // once per slot.
            if (!improvementSlots[i].isLocked)
            {
                improvementSlots[i].SaveSkillTree();
            }
        }

        SaveStateManager.instance.SaveToFile();
    }

    public void SnapScrollViewToSlot(RectTransform target)
    {
        // Rebuilds canvas layout so the positions read below match this frame's selection.
        Canvas.ForceUpdateCanvases();

        Vector2 contentPanel_LocalPos = scrollRect.transform.InverseTransformPoint(contentPanel.position);
        Vector2 item_LocalPos = scrollRect.transform.InverseTransformPoint(target.position);
        RectTransform scrollRectTransform = scrollRect.transform as RectTransform;

        // Both points are in the scroll view's local space. The item counts as out of view when a
        // point 82 units below it drops under the view's bottom edge, or when it sits above the
        // top edge.
        if (item_LocalPos.y - 82 < scrollRectTransform.rect.yMin || item_LocalPos.y > scrollRectTransform.rect.yMax)
        {
            // Example: content at local y 100 and item at local y -400 give newPos 500, the item's
            // distance from the content, written as the content's anchored y.
            float newPos = contentPanel_LocalPos.y - item_LocalPos.y;
            contentPanel.anchoredPosition = new Vector2(contentPanel.anchoredPosition.x, newPos);
        }
    }
}
