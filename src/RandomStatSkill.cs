/*
 * ScriptableObject skill that rolls one stat from possibleStats and copies that entry's stat,
 * multiplier, sprite and description into itself.
 */
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


[CreateAssetMenu(fileName = "RandomStatSkill", menuName = "Player/Skill/RandomStatSkill")]
public class RandomStatSkill : CharacterSkill
{
    public StatName chosenStat;
    public float statStrength;

    public List<PossibleRandomStatInfo> possibleStats = new List<PossibleRandomStatInfo>();

    public void DefineRandomStat()
    {
        // The upper bound of the integer Random.Range is exclusive, so every entry can be picked;
        // possibleStats must not be empty.
        int i = UnityEngine.Random.Range(0, possibleStats.Count);

        chosenStat = possibleStats[i].statName;
        statStrength = possibleStats[i].statMultiplier;
        enabledSkillSprite = possibleStats[i].statImage;
        // Overwrites the first level description, so levelDescriptions needs at least one entry.
        levelDescriptions[0] = possibleStats[i].description;
    }
}


/// <summary>
/// One candidate for the roll, editable in the inspector.
/// </summary>
[Serializable]
public class PossibleRandomStatInfo
{
    public Sprite statImage;
    public StatName statName;
    public float statMultiplier;
    public string description;
}
