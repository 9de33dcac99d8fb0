/*
 * Moves a selection across skill tree indicators that are linked to their left and right
 * neighbors. It highlights the chosen indicator and fills, shows and places a shared material
 * tooltip over it. InitializeElixirSkillInfoManager must supply the tooltip before any selection
 * is made. currentIndex indexes skillTreeIndicators directly, so each indicator's skillTreeIndex
 * must match its position in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElixirSkillInfoManager : MonoBehaviour
{
    protected MaterialTooltip tooltip;
    public int currentIndex;
    public List<SkillTreeSkillIndicator> skillTreeIndicators = new List<SkillTreeSkillIndicator>();

    public void InitializeElixirSkillInfoManager(MaterialTooltip _materialTooltip)
    {
        tooltip = _materialTooltip;
    }   

    
    public void MoveSelectorLeft()
    {
        // At the left edge there is no neighbor, so the selection and the tooltip stay unchanged.
        SkillTreeSkillIndicator skillToTheLeft = skillTreeIndicators[currentIndex].skillToTheLeft;

        if(skillToTheLeft != null)
        {
            ShowTooltip(skillToTheLeft.skillTreeIndex);
        }
    }

    public void MoveSelectorRight()
    {
        SkillTreeSkillIndicator skillToTheRight = skillTreeIndicators[currentIndex].skillToTheRight;

        if (skillToTheRight != null)
        {
            ShowTooltip(skillToTheRight.skillTreeIndex);
        }
    }

    /// <summary>
    /// Selects the new index first and then clears every other indicator, so exactly one stays
    /// highlighted.
    /// </summary>
    public void ShowTooltip(int index)
    {
        currentIndex = index;

        skillTreeIndicators[currentIndex].SelectIndicator();

        for (int i = 0; i < skillTreeIndicators.Count; i++)
        {
            if(i != currentIndex)
            {
                skillTreeIndicators[i].RemoveSelection();
            }
        }
        
        tooltip.UpdateTooltip(skillTreeIndicators[currentIndex].skill.GetSkillName(), skillTreeIndicators[currentIndex].skill.GetSkillDescription());
        tooltip.ShowTooltip();

        // The tooltip is moved after its text is set, to the selected indicator's position.
        tooltip.transform.position = skillTreeIndicators[currentIndex].transform.position;
    }

    public void HideSkillTooltip()
    {
        // Only the current indicator is deselected, since ShowTooltip already cleared all the
        // others.
        skillTreeIndicators[currentIndex].RemoveSelection();
        tooltip.HideTooltip();
    }   
}
