/*
 * Serializable cost of the next level-up: an amount plus required materials.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CharacterUpgradeLevelInfo
{
    public int nextLevelUpgradeCost;
    public List<UpgradeMaterialInfo> materialsForLevelUp = new List<UpgradeMaterialInfo>();
}
