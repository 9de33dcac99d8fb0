/*
 * Grid navigation over the skill tree's indicators. Each move follows the current indicator's
 * neighbour link and does nothing when that link is null. A move selects the target, deselects all
 * others and shows its tooltip through GameplayUIManager. Each indicator's skillTreeIndex must
 * equal its position in skillTreeIndicators, because that value is used as the list index.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillTreeManager : MonoBehaviour
{
    public List<SkillTreeSkillIndicator> skillTreeIndicators = new List<SkillTreeSkillIndicator>();

    public int currentIndex;

    public void MoveSelectorLeft()
    {
        SkillTreeSkillIndicator nextIndicator = skillTreeIndicators[currentIndex].skillToTheLeft;
        if (nextIndicator != null)
        {
            ShowSkillTreeTooltip(nextIndicator.skillTreeIndex);
        }
    }

    public void MoveSelectorRight()
    {
        SkillTreeSkillIndicator nextIndicator = skillTreeIndicators[currentIndex].skillToTheRight;
        if (nextIndicator != null)
        {
            ShowSkillTreeTooltip(nextIndicator.skillTreeIndex);
        }
    }

    public void MoveSelectorUp()
    {
        SkillTreeSkillIndicator nextIndicator = skillTreeIndicators[currentIndex].skillAbove;
        if (nextIndicator != null)
        {
            ShowSkillTreeTooltip(nextIndicator.skillTreeIndex);
        }
    }

    public void MoveSelectorDown()
    {
        SkillTreeSkillIndicator nextIndicator = skillTreeIndicators[currentIndex].skillBelow;
        if (nextIndicator != null)
        {
            ShowSkillTreeTooltip(nextIndicator.skillTreeIndex);
        }
    }

    /// <summary>
    /// The target is selected first, and the loop skips it while clearing every other selector.
    /// </summary>
    public void ShowSkillTreeTooltip(int index)
    {
        currentIndex = index;
        skillTreeIndicators[currentIndex].SelectIndicator();

        for (int i = 0; i < skillTreeIndicators.Count; i++)
        {
            if (i != currentIndex)
            {
                skillTreeIndicators[i].RemoveSelection();
            }
        }

        GameplayUIManager.instance.ShowTooltipForSkillTreeSkill(skillTreeIndicators[currentIndex]);
    }

    /// <summary>
    /// currentIndex is left unchanged, so the next move continues from this indicator.
    /// </summary>
    public void HideSkillTooltip()
    {
        skillTreeIndicators[currentIndex].RemoveSelection();
        GameplayUIManager.instance.HideActiveTooltip();
    }
}
