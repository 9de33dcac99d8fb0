/*
 * Connector graphic between skill tree nodes. Its fill images turn on once every listed node is
 * Active. The check can only turn them on; DeactivatePath turns them off.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillTreeNodePath : MonoBehaviour
{
    public List<ImprovementSkillTreeNode> nodes = new List<ImprovementSkillTreeNode>();
    public List<GameObject> fillImages = new List<GameObject>();

    public void CheckPathActivation()
    {
        // An empty node list never activates the path.
        if (nodes.Count == 0)
        {
            return;
        }

        bool allNodesActive = true;

        // Each node is checked without stopping early; one non-Active node is enough to keep the
        // path unfilled.
        for (int i = 0; i < nodes.Count; i++)
        {
            if (nodes[i].nodeState != SkillTreeNodeState.Active)
            {
                allNodesActive = false;
            }
        }

        if (allNodesActive)
        {
            ActivatePath();
        }
    }

    public void ActivatePath()
    {
        for (int i = 0; i < fillImages.Count; i++)
        {
            fillImages[i].SetActive(true);
        }
    }

    public void DeactivatePath()
    {
        for (int i = 0; i < fillImages.Count; i++)
        {
            fillImages[i].SetActive(false);
        }
    }
}
