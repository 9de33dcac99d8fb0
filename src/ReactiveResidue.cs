/*
 * A skill with no level-up effect beyond the base. Applying it has the player, cast to Alchemist,
 * learn Reactive Residue.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;

public class ReactiveResidue : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        Alchemist alchemist = StageManager.instance.player as Alchemist;
        alchemist.LearnReactiveResidue();
    }
}
