/*
 * Asset holding one gathering area's data: its ID, the materials it yields, its names, its sprite,
 * and a float the slot animator receives to pick the gathering animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;
using UnityEngine.Localization.Settings;

[CreateAssetMenu(fileName = "NewGatheringArea", menuName = "Gathering/New Gathering Area")]
public class GatheringAreaInfo : ScriptableObject
{
    public int gatheringAreaID;
    public List<MaterialInfo> collectableMaterials = new List<MaterialInfo>();
    public string gatheringAreaName;
    public LocalizedString localizedGatheringAreaName;
    public Sprite gatheringAreaSprite;
    public float gatheringAreaAnimatorID;
}
