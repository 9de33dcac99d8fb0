/*
 * One selectable slot per character class in an improvement menu. It tracks the class's level and
 * unspent skill points and forwards skill-tree actions to its ImprovementSkillTreeManager.
 * Levelling up grants one point and refreshes the level text and the tree's point display.
 * Spending a point goes through the tree and only costs a point when the tree reports success.
 * Initialize and SaveSkillTree are empty here, and a subclass such as SmithingSystemSlot loads and
 * persists the values.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ImprovementSystemSlot : MonoBehaviour
{
    public CharacterClass characterClass;
    public TextMeshProUGUI characterNameText;
    public TextMeshProUGUI levelText;
    public ImprovementLevelInfo levelInfo;
    public ImprovementSkillTreeManager skillTree;

    public GameObject selector;
    public GameObject selectorOverlay;
    public GameObject lockedImage;

    public bool isLocked;

    protected int skillPointsAvailable;
    protected int currentLevel;

    public virtual void Initialize(int improvementSystemLevel, MaterialTooltip tooltip)
    {
    }

    public void SelectSlot()
    {
        selector.SetActive(true);
        selectorOverlay.SetActive(true);

        // A locked slot still shows its selector highlight but keeps its skill tree hidden.
        if (!isLocked)
        {
            skillTree.gameObject.SetActive(true);
        }
    }

    public void RemoveSelection()
    {
        selector.SetActive(false);
        selectorOverlay.SetActive(false);
        skillTree.gameObject.SetActive(false);
    }

    public List<UpgradeMaterialInfo> GetMaterialsForLevelUp()
    {
        // The entry at index currentLevel holds the cost of the next level, so levelInfo.levelInfo
        // needs an entry for every level the slot can reach, including maxLevel.
        return levelInfo.levelInfo[currentLevel].materialsForLevelUp;
    }

    public virtual void IncreaseCurrentLevel()
    {
        currentLevel++;
        skillPointsAvailable++;

        // The clamp only limits currentLevel; skillPointsAvailable has already been incremented.
        // For example, at 5/5 a call leaves the level at 5 and adds a point.
        if (currentLevel >= levelInfo.maxLevel)
        {
            currentLevel = levelInfo.maxLevel;
        }

        levelText.text = "Lv " + currentLevel.ToString() + "/" + levelInfo.maxLevel.ToString();
        skillTree.UpdateSkillPointAmount(skillPointsAvailable);
    }

    /// <summary>
    /// Returns the tree's result code, or 0 when no points are left; only a result of 1 consumes a
    /// point, and the display is refreshed either way.
    /// </summary>
    public virtual int IncreaseSkillLevel()
    {
        if (skillPointsAvailable > 0)
        {
            int result = skillTree.IncreaseSkillLevel();

            if (result == 1)
            {
                skillPointsAvailable--;
            }

            skillTree.UpdateSkillPointAmount(skillPointsAvailable);
            return result;
        }

        return 0;
    }

    public virtual void ResetSkillTree(int currentImprovementSystemLevel)
    {
        skillTree.ResetSkillTree(currentImprovementSystemLevel);
    }

    public virtual void SaveSkillTree()
    {
    }

    public Vector3 GetCurrentSkillTreeNodePosition()
    {
        return skillTree.GetCurrentNodePosition();
    }

    public string GetCurrentSkillName()
    {
        return skillTree.GetCurrentSkillName();
    }

    public string GetCurrentSkillDescription()
    {
        return skillTree.GetCurrentSkillDescription();
    }

    public int GetCurrentLevel()
    {
        return currentLevel;
    }

    public void HideTooltip()
    {
        skillTree.HideTooltip();
    }
}
