/*
 * Picks the neighbouring building to move selection to in each of four directions. Each getter
 * scans its list in order and returns the first building whose currentBuildingLevel is not -1 and
 * whose cannotBeSelected flag is off. List order therefore sets priority, and a getter returns
 * null when its list is empty or no entry qualifies.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingNavigationHelper : MonoBehaviour
{ 
    public List<VillageBuilding> buildingsToTheLeft;
    public List<VillageBuilding> buildingsToTheRight;
    public List<VillageBuilding> buildingsAbove;
    public List<VillageBuilding> buildingsBelow;

    public VillageBuilding GetBuildingToTheLeft()
    {
        // A later entry is reached only when every earlier one is at level -1 or flagged
        // unselectable.
        for (int i = 0; i < buildingsToTheLeft.Count; i++) 
        {
            if(buildingsToTheLeft[i].currentBuildingLevel != -1 && !buildingsToTheLeft[i].cannotBeSelected)
            {
               return buildingsToTheLeft[i];
            }
        }

        return null;
    }

    public VillageBuilding GetBuildingToTheRight()
    {
        for (int i = 0; i < buildingsToTheRight.Count; i++)
        {
            if (buildingsToTheRight[i].currentBuildingLevel != -1 && !buildingsToTheRight[i].cannotBeSelected)
            {
                return buildingsToTheRight[i];
            }
        }

        return null;
    }

    public VillageBuilding GetBuildingAbove()
    {
        for (int i = 0; i < buildingsAbove.Count; i++)
        {
            if (buildingsAbove[i].currentBuildingLevel != -1 && !buildingsAbove[i].cannotBeSelected)
            {
                return buildingsAbove[i];
            }
        }

        return null;
    }

    public VillageBuilding GetBuildingBelow()
    {
        for (int i = 0; i < buildingsBelow.Count; i++)
        {

            if (buildingsBelow[i].currentBuildingLevel != -1 && !buildingsBelow[i].cannotBeSelected)
            {
                return buildingsBelow[i];
            }
        }

        return null;
    }
}
