/*
 * Drives one improvement system's skill tree. It loads the owned skills (skill ID to level)
 * through the overridable LoadCurrentSkills, gives each node a state, and handles selection,
 * purchases, resets and scrolling. InitializeSkillTree must run first, because it stores the
 * tooltip that later calls use. currentSkills is the shared state: every node state is derived
 * from it, and a first purchase adds to it and re-derives the other nodes.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ImprovementSkillTreeManager : MonoBehaviour
{
    public List<GameObject> lockBlocks = new List<GameObject>();
    public List<ImprovementSkillTreeNode> nodes = new List<ImprovementSkillTreeNode>();
    /// <summary>
    /// Number of nodes in use for each improvement system level, indexed by level minus one. Nodes
    /// past that count are never initialized or reset.
    /// </summary>
    public List<int> improvementSystemIndexThesholds = new List<int>();
    public CharacterClass characterClass;
    public TextMeshProUGUI skillPointAmountText;

    public ScrollRect scrollRect;
    public RectTransform contentPanel;
    public bool scrollViewIsAlsoHorizontal;
    public SoundEffectsManager soundEffectsManager;

    /// <summary>
    /// Owned skills, mapping skill ID to level. LoadCurrentSkills replaces it, so it only holds
    /// saved data after InitializeSkillTree has run.
    /// </summary>
    protected SerializableDictionary<int, int> currentSkills = new SerializableDictionary<int, int>();
    /// <summary>
    /// Parallel lists visible in the inspector: position i in both lists describes one skill. Only
    /// LoadCurrentSkills and ResetSkillTree change them, so purchases do not appear here.
    /// </summary>
    [SerializeField]
    protected List<int> currentSkillsIDs = new List<int>();
    [SerializeField]
    protected List<int> currentSkillsLevels = new List<int>();

    /// <summary>
    /// Index into nodes of the selected node. It starts at 0, so the first SelectNode call clears
    /// node 0's highlight.
    /// </summary>
    protected int currentIndex;

    protected MaterialTooltip tooltip;

    public virtual void LoadCurrentSkills()
    {
    }

    /// <summary>
    /// Levels start at 1. For example, level 3 hides lockBlocks 0 and 1 and sets up the first
    /// improvementSystemIndexThesholds[2] nodes. A level of 0, or one above the list's size,
    /// indexes outside the list.
    /// </summary>
    public void InitializeSkillTree(int improvementSystemLevel, int skillPointAmount, MaterialTooltip _tooltip)
    {
        LoadCurrentSkills();

        tooltip = _tooltip;
        skillPointAmountText.text = skillPointAmount.ToString();

        int nodesAmount = improvementSystemIndexThesholds[improvementSystemLevel - 1];

        for(int i = 0; i < improvementSystemLevel - 1; i++)
        {
            lockBlocks[i].gameObject.SetActive(false);
        }
        
        // An owned skill becomes Active with its saved level. Otherwise, met prerequisites give
        // Blocked or Available, chosen by ShouldBlockSkill, and unmet prerequisites give
        // Unavailable.
        for(int i = 0; i < nodesAmount; i++)
        {
            int skillToCheckID = nodes[i].GetSkillID();

            if (currentSkills.ContainsKey(skillToCheckID))
            {
                nodes[i].InitializeNode(SkillTreeNodeState.Active, currentSkills[skillToCheckID], i);
            }
            else
            {
                if (nodes[i].AreSkillPreRequisitesMet(currentSkills))
                {
                    if(nodes[i].ShouldBlockSkill(currentSkills))
                        nodes[i].InitializeNode(SkillTreeNodeState.Blocked, 0, i);
                    else
                        nodes[i].InitializeNode(SkillTreeNodeState.Available, 0, i);
                    continue;
                }
                nodes[i].InitializeNode(SkillTreeNodeState.Unavailable, 0, i);
            }
        }

        // Paths are checked in a second pass, so every node in range already has its state when an
        // Active node checks its paths.
        for(int i = 0; i < nodesAmount; i++)
        {
            if (nodes[i].nodeState == SkillTreeNodeState.Active)
                nodes[i].CheckPaths();
        }
    }

    public void SelectNode(int index)
    {
        // Out-of-range indexes are ignored and the current selection stays. The bound is the full
        // node list, not the count in use for the level.
        if (index < 0)
            return;

        if (index > nodes.Count - 1)
            return;

        // The old highlight is cleared before currentIndex moves. The tooltip text and position
        // then come from the GetCurrent methods, which read the new index.
        nodes[currentIndex].RemoveSelection();
        currentIndex = index;

        nodes[index].SelectNode();

        tooltip.UpdateTooltip(GetCurrentSkillName(), GetCurrentSkillDescription());
        tooltip.ShowTooltip();

        tooltip.transform.position = GetCurrentNodePosition();
    }

    public void RemoveNodeSelection(int index)
    {
        nodes[index].RemoveSelection();
        tooltip.HideTooltip();
    }

    public void MoveSelectorUp()
    {
        // Each MoveSelector method follows one navigation link of the current node. A null or
        // Unavailable neighbour is skipped, so Blocked nodes can still be selected. The view snaps
        // before selection, so the tooltip lands on the node's scrolled position. Vertical moves
        // pass false and horizontal moves pass true.
        ImprovementSkillTreeNode nodeUp = nodes[currentIndex].navigationHelper.nodeAbove;

        if (nodeUp != null && nodeUp.nodeState != SkillTreeNodeState.Unavailable)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverLeft");
            SnapScrollViewToNode((RectTransform)nodes[nodeUp.nodeIndex].transform, false);
            SelectNode(nodeUp.nodeIndex);
        }
    }

    public void MoveSelectorDown()
    {
        ImprovementSkillTreeNode nodeDown = nodes[currentIndex].navigationHelper.nodeBelow;

        if (nodeDown != null && nodeDown.nodeState != SkillTreeNodeState.Unavailable)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverRight");
            SnapScrollViewToNode((RectTransform)nodes[nodeDown.nodeIndex].transform, false);
            SelectNode(nodeDown.nodeIndex);
        }
    }

    public void MoveSelectorLeft()
    {
        ImprovementSkillTreeNode nodeLeft = nodes[currentIndex].navigationHelper.nodeToTheLeft;

        if (nodeLeft != null && nodeLeft.nodeState != SkillTreeNodeState.Unavailable)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverLeft");
            SnapScrollViewToNode((RectTransform)nodes[nodeLeft.nodeIndex].transform, true);
            SelectNode(nodeLeft.nodeIndex);
        }
    }

    public void MoveSelectorRight()
    {
        ImprovementSkillTreeNode nodeRight = nodes[currentIndex].navigationHelper.nodeToTheRight;

        if (nodeRight != null && nodeRight.nodeState != SkillTreeNodeState.Unavailable)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverRight");
            SnapScrollViewToNode((RectTransform)nodes[nodeRight.nodeIndex].transform, true);
            SelectNode(nodeRight.nodeIndex);
        }
    }

    /// <summary>
    /// Returns 1 when the level rose, -1 when an Available or Active node refused, 2 for
    /// Unavailable, 3 for Blocked, and 4 for any other state.
    /// </summary>
    public int IncreaseSkillLevel()
    {
        switch (nodes[currentIndex].nodeState)
        {
            case SkillTreeNodeState.Available:
            case SkillTreeNodeState.Active:
                int idToBuy = nodes[currentIndex].GetSkillID();
                bool wasIncreaseSuccessful = nodes[currentIndex].IncreaseSkillLevel();

                // The entry is written from the node's level after the attempt, whatever its
                // outcome.
                if (currentSkills.ContainsKey(idToBuy))
                {
                    currentSkills[idToBuy] = nodes[currentIndex].GetSkillLevel();
                }
                else
                {
                    // Only a first purchase changes which skills are owned, so only then are the
                    // other nodes re-derived.
                    currentSkills.Add(idToBuy, nodes[currentIndex].GetSkillLevel());
                    CheckNodeStatesAfterLevelUp();
                }

                if (wasIncreaseSuccessful)
                {
                    tooltip.UpdateTooltip(GetCurrentSkillName(), GetCurrentSkillDescription());
                    tooltip.ShowTooltip();

                    tooltip.transform.position = GetCurrentNodePosition();

                    return 1;
                }
                return -1;
            case SkillTreeNodeState.Unavailable:
                return 2;
            case SkillTreeNodeState.Blocked:
                return 3;
            default:
                return 4;
        }
    }

    /// <summary>
    /// Prerequisites are checked against the emptied dictionary, and no node is set to Active or
    /// Blocked here. lockBlocks, currentIndex and the skill point text stay unchanged, and the
    /// tooltip is refreshed but not shown.
    /// </summary>
    public void ResetSkillTree(int improvementSystemLevel)
    {
        currentSkills.Clear();
        currentSkillsIDs.Clear();
        currentSkillsLevels.Clear();

        int nodesAmount = improvementSystemIndexThesholds[improvementSystemLevel - 1];

        for(int i = 0; i < nodesAmount; i++)
        {
            if (nodes[i].AreSkillPreRequisitesMet(currentSkills))
            {
                nodes[i].InitializeNode(SkillTreeNodeState.Available, 0, i);
            }
            else
            {
                nodes[i].InitializeNode(SkillTreeNodeState.Unavailable, 0, i);
            }

            nodes[i].ResetPaths();
        }

        tooltip.UpdateTooltip(GetCurrentSkillName(), GetCurrentSkillDescription());
        tooltip.transform.position = GetCurrentNodePosition();
    }

    public void UpdateSkillPointAmount(int skillPointAmount)
    {
        skillPointAmountText.text = skillPointAmount.ToString();
    }

    public SerializableDictionary<int, int> GetCurrentSkills()
    {
        return currentSkills;
    }

    public Vector3 GetCurrentNodePosition()
    {
        return nodes[currentIndex].transform.position;
    }

    public string GetCurrentSkillDescription()
    {
        return nodes[currentIndex].GetSkillDescription();
    }

    public string GetCurrentSkillName()
    {
        return nodes[currentIndex].GetSkillName();
    }

    /// <summary>
    /// Walks the whole node list, not just the count in use. Unavailable nodes keep their state,
    /// and Active nodes only refresh their paths. Any other node switches to Blocked or Available
    /// once its prerequisites are met.
    /// </summary>
    protected void CheckNodeStatesAfterLevelUp()
    {
        for(int i = 0; i < nodes.Count; i++)
        {
            if (nodes[i].nodeState == SkillTreeNodeState.Unavailable)
                continue;

            if(nodes[i].nodeState != SkillTreeNodeState.Active)
            {
                if (nodes[i].AreSkillPreRequisitesMet(currentSkills))
                {
                    if (nodes[i].ShouldBlockSkill(currentSkills))
                    {
                        nodes[i].DefineState(SkillTreeNodeState.Blocked);
                    }
                    else
                        nodes[i].DefineState(SkillTreeNodeState.Available);
                }
            }
            else
            {
                nodes[i].CheckPaths();
            }
        }
    }

    public void HideTooltip()
    {
        tooltip.HideTooltip();
    }

    /// <summary>
    /// Forces a canvas update so layout positions are current, then converts both positions into
    /// the scroll rect's local space. Setting content to content minus target brings the target to
    /// the scroll rect's origin. For example, content at x 0 and target at x 300 give
    /// anchoredPosition.x -300.
    /// </summary>
    public void SnapScrollViewToNode(RectTransform target, bool isMovingHorizontaly)
    {
        Canvas.ForceUpdateCanvases();

        Vector2 _contentAnchoredPosition = scrollRect.transform.InverseTransformPoint(contentPanel.position);
        Vector2 _childAnchoredPosition = scrollRect.transform.InverseTransformPoint(target.position);

        RectTransform scrollRectTransform = (RectTransform)scrollRect.transform;

        // The horizontal margin is 64 units on each side. The vertical margins are 5 units below
        // and 80 above. A vertical-only view ignores isMovingHorizontaly and checks y on every
        // move.
        if (scrollViewIsAlsoHorizontal)
        {
            if (isMovingHorizontaly)
            {
                if (_childAnchoredPosition.x - 64f < scrollRectTransform.rect.xMin || _childAnchoredPosition.x + 64f> scrollRectTransform.rect.xMax)
                {
                    float newX = _contentAnchoredPosition.x - _childAnchoredPosition.x;

                    contentPanel.anchoredPosition = new Vector2(newX, contentPanel.anchoredPosition.y);
                }
            }
            else if (_childAnchoredPosition.y - 5.0f < scrollRectTransform.rect.yMin || _childAnchoredPosition.y + 80f > scrollRectTransform.rect.yMax)
            {
                float newY = _contentAnchoredPosition.y - _childAnchoredPosition.y;

                contentPanel.anchoredPosition = new Vector2(contentPanel.anchoredPosition.x, newY);
            }
        }
        else if (_childAnchoredPosition.y - 5.0f < scrollRectTransform.rect.yMin || _childAnchoredPosition.y + 80f > scrollRectTransform.rect.yMax)
        {
            float newY = _contentAnchoredPosition.y - _childAnchoredPosition.y;

            contentPanel.anchoredPosition = new Vector2(contentPanel.anchoredPosition.x, newY);
        }
    }
}
