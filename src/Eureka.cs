/*
 * Forwards both events to the player cast as Alchemist: each level-up raises its Eureka level, and
 * applying the skill makes it learn Eureka.
 */
using System.Collections.Generic;
using UnityEngine;

public class Eureka : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        (StageManager.instance.player as Alchemist).IncreaseEurekaLevel();
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        (StageManager.instance.player as Alchemist).LearnEureka();
    }
}
