/*
 * Editor-creatable ScriptableObject asset that only holds a list of skill assets.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu( fileName = "CharacterSkillList", menuName = "Player/CharacterSkillList", order = 4 )]
public class CharacterSkillList : ScriptableObject
{
    public List<CharacterSkill> skillList = new List<CharacterSkill>();
}
