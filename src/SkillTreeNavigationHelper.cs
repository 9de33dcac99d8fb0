/*
 * Inspector-set links to a node's left, right, upper and lower neighbours.
 */
using UnityEngine;

public class SkillTreeNavigationHelper : MonoBehaviour
{
    public ImprovementSkillTreeNode nodeToTheLeft;
    public ImprovementSkillTreeNode nodeToTheRight;
    public ImprovementSkillTreeNode nodeAbove;
    public ImprovementSkillTreeNode nodeBelow;
}
