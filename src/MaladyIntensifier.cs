/*
 * A skill with no level-up effect beyond the base. Applying it tells the player, cast to
 * Alchemist, to learn Malady Intensifier.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaladyIntensifier : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        Alchemist alchemist = StageManager.instance.player as Alchemist;
        alchemist.LearnMaladyIntensifier();
    }
}
