/*
 * Progress markers as an enum; Explanation is zero and MountainMid is eight.
 */
using UnityEngine;

public enum ProgressType
{
    Explanation, 
    Grasslands,
    MidForest,
    ForestComplete,
    BeachMidForest,
    BeachForestComplete,
    MidBeach,
    BeachComplete,
    MountainMid
}
