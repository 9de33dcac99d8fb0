/*
 * Asset listing building level logic objects, created from the Village/BuildingsLevelLogicDatabase
 * asset menu entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;

[CreateAssetMenu(fileName = "BuildingsLevelLogicDatabase", menuName = "Village/BuildingsLevelLogicDatabase")]
public class BuildingLevelLogicDatabase : ScriptableObject
{
    public List<BuildingLevelLogic> buildingsLevelLogic = new List<BuildingLevelLogic>();
}
