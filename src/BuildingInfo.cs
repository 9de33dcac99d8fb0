/*
 * Defines a ScriptableObject asset, created from the Village/New Building Info menu, that holds a
 * building's name, type, max level, lock flag and per-level info.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "NewBuilding", menuName = "Village/New Building Info", order = 1)]
public class BuildingInfo : ScriptableObject
{
    public string buildingName;
    public int maxLevel;
    public BuildingNames buildingType;
    public bool isLocked;

    public LocalizedString buildingNameLocalizedString;

    public List<BuildingLevelInfo> levelInfo = new List<BuildingLevelInfo>();
}
