/*
 * Base component for one node of an improvement skill tree. It holds the node's visuals, its state
 * and level text, its navigation neighbours, and the paths drawn from it. Most skill queries are
 * virtual defaults (ID -1, max level 1, empty strings, false) that a subclass can replace.
 * Selection only toggles the selector object. CheckPaths asks each attached path to fill itself
 * once all of that path's nodes are Active, and ResetPaths clears every path.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ImprovementSkillTreeNode : MonoBehaviour
{
    public Image nodeImage;
    public GameObject selector;
    public SkillTreeNodeState nodeState;
    public TextMeshProUGUI levelText;

    public Sprite blockedSprite;
    public Sprite unavailableSprite;
    public Sprite availableSprite;
    public Sprite activeSprite;

    public SkillTreeNavigationHelper navigationHelper;
    public List<SkillTreeNodePath> nodePaths = new List<SkillTreeNodePath>();

    public int nodeIndex;
    /// <summary>
    /// Only read by GetSkillLevel here; nothing in this class writes it, so it stays 0 unless a
    /// subclass sets it.
    /// </summary>
    protected int currentLevel;

    public virtual void InitializeNode(SkillTreeNodeState state, int level, int nodeIndex)
    {
    }

    public virtual void DefineState(SkillTreeNodeState state)
    {
    }

    public virtual void UpdateSkillLevel(int level)
    {
    }

    public virtual bool IncreaseSkillLevel()
    {
        return false;
    }

    public void SelectNode()
    {
        selector.SetActive(true);
    }

    public void RemoveSelection()
    {
        selector.SetActive(false);
    }

    public virtual int GetSkillID()
    {
        return -1;
    }

    public virtual int GetSkillLevel()
    {
        return currentLevel;
    }

    public virtual int GetSkillMaxLevel()
    {
        return 1;
    }

    public virtual string GetSkillDescription()
    {
        return "";
    }

    public virtual string GetSkillName()
    {
        return "";
    }

    public virtual bool AreSkillPreRequisitesMet(SerializableDictionary<int, int> currentSkills)
    {
        return false;
    }

    public virtual bool ShouldBlockSkill(SerializableDictionary<int, int> currentSkills)
    {
        return false;
    }

    /// <summary>
    /// Path checks can only turn fill images on, so a refresh after a reset needs ResetPaths first
    /// and then CheckPaths.
    /// </summary>
    public virtual void CheckPaths()
    {
        for (int i = 0; i < nodePaths.Count; i++)
        {
            nodePaths[i].CheckPathActivation();
        }
    }

    public void ResetPaths()
    {
        for (int i = 0; i < nodePaths.Count; i++)
        {
            nodePaths[i].DeactivatePath();
        }
    }
}
