/*
 * A skill tree node backed by a ClothingSkill asset. It records the state, level and index
 * supplied by the tree and shows a sprite and level label for each state. Skill ID, max level,
 * localized name, per-level description, prerequisite and blocking checks all come from the asset.
 * IncreaseSkillLevel raises the level up to maxLevel, and the first point turns an Available node
 * Active.
 */
using UnityEngine;

public class WeavingSkillTreeNode : ImprovementSkillTreeNode 
{
    public ClothingSkill clothingSkill;

    
    /// <summary>
    /// The fields are assigned before DefineState so that the Active case can show the passed
    /// level.
    /// </summary>
    public override void InitializeNode(SkillTreeNodeState state, int level, int index)
    {
        nodeState = state;
        currentLevel = level;
        nodeIndex = index;

        DefineState(state);
    }

    public override void DefineState(SkillTreeNodeState state)
    {
        nodeState = state;

        switch(state)
        {
            // Locked leaves the sprite as it is and only hides the level label.
            case SkillTreeNodeState.Locked:
                levelText.gameObject.SetActive(false);
                break;
            case SkillTreeNodeState.Blocked:
                nodeImage.sprite = blockedSprite;

                levelText.gameObject.SetActive(false);
                break;
            case SkillTreeNodeState.Unavailable:
                nodeImage.sprite = unavailableSprite;

                levelText.gameObject.SetActive(false);
                break;
            case SkillTreeNodeState.Available:
                nodeImage.sprite = availableSprite;
                
                levelText.gameObject.SetActive(true);

                // Available always shows "0/max", whatever currentLevel holds.
                levelText.text = "0/" + clothingSkill.maxLevel.ToString();
                break;
            case SkillTreeNodeState.Active:
                nodeImage.sprite = activeSprite;

                levelText.gameObject.SetActive(true);

                levelText.text = currentLevel.ToString() + "/" + clothingSkill.maxLevel.ToString();
                break;
        }
    }
    
    /// <summary>
    /// Sets the level and label directly, without changing state or sprite.
    /// </summary>
    public override void UpdateSkillLevel(int level)
    {
        currentLevel = level;
        levelText.text = currentLevel.ToString() + "/" + clothingSkill.maxLevel.ToString();
    }

    /// <summary>
    /// Returns false with no change at the cap. Example with maxLevel 2: an Available node at 0
    /// goes to 1 and becomes Active showing "1/2", then to 2, and any further call returns false.
    /// </summary>
    public override bool IncreaseSkillLevel()
    {
        if(currentLevel < clothingSkill.maxLevel)
        {
            currentLevel++;

            if(nodeState == SkillTreeNodeState.Available)
            {
                DefineState(SkillTreeNodeState.Active);
            }
            else
            {
                // Nodes that are already Active only need their label text updated.
                levelText.text = currentLevel.ToString() + "/" + clothingSkill.maxLevel.ToString();
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    public override int GetSkillID()
    {
        return clothingSkill.skillID;
    }

    public override int GetSkillMaxLevel()
    {
        return clothingSkill.maxLevel;
    }

    public override string GetSkillName()
    {
        return clothingSkill.skillNameLocalizedString.GetLocalizedString();
    }

    /// <summary>
    /// Indexed by currentLevel, which can range from 0 to maxLevel, so the asset needs maxLevel + 1
    /// descriptions.
    /// </summary>
    public override string GetSkillDescription()
    {
        return clothingSkill.skillDescriptions[currentLevel].GetLocalizedString();
    }

    /// <summary>
    /// The prerequisite and blocking checks pass the tree's current skill map straight to the
    /// asset.
    /// </summary>
    public override bool AreSkillPreRequisitesMet(SerializableDictionary<int, int> currentSkills)
    {
        return clothingSkill.ArePreRequisitesMet(currentSkills);
    }

    public override bool ShouldBlockSkill(SerializableDictionary<int, int> currentSkills)
    {
        return clothingSkill.ShouldBlockSkill(currentSkills);
    }
}
