/*
 * A skill asset subtype tagged as affecting the character or a skill; its stat-based effect
 * override does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

//uses CharacterSkill as base
public class CharacterPassiveSkill : CharacterSkill
{
    public enum PassiveType
    {
        Character,
        Skill
    }
    public PassiveType passiveType;

    public override void ApplySkillEffect ( CharacterStats characterStats, Weapon currentWeapon, List<CharacterSkill> activeSkills )
    {
    }
}
