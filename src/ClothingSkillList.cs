/*
 * Asset listing the clothing skills that ClothingSkillManager matches against a character's saved
 * weaving choices.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ClothingSkillList", menuName = "WeavingSystem/ClothingSkillList")]
public class ClothingSkillList : ScriptableObject
{
    public List<ClothingSkill> clothingSkills = new List<ClothingSkill>();
}
