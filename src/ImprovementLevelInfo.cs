/*
 * Data asset made from the Village improvement menu. It holds a character's display name, class,
 * current and maximum level, lock state, and a per-level list of upgrade info.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "ImprovementLevelInfo", menuName = "Village/ImprovementSystem/ImprovementLevelInfo")]
public class ImprovementLevelInfo : ScriptableObject
{
    // Character parameters
    public LocalizedString characterName;
    public int currentLevel;
    public int maxLevel;
    public CharacterClass characterClass;

    public bool isLocked;

    public List<CharacterUpgradeLevelInfo> levelInfo = new List<CharacterUpgradeLevelInfo>();
}
