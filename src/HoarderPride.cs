/*
 * Character skill, creatable as an asset, that makes the Lumberjack learn Hoarder's Pride when it
 * is applied.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "HoardersPride", menuName = "Player/Skill/HoardersPride")]

public class HoarderPride : CharacterSkill
{
    /// <summary>
    /// Level ups add nothing beyond the base behaviour, unlike the Lumberjack skills that raise a
    /// level.
    /// </summary>
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        // Other character classes are left unchanged.
        if (StageManager.instance.player.characterClass == CharacterClass.Lumberjack)
        {
            Lumberjack lumberjack = StageManager.instance.player as Lumberjack;
            lumberjack.LearnHoardersPride();
        }
    }
}
