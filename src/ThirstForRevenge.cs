/*
 * Passive skill whose only effect is to tell the Alchemist player it has learned Thirst For
 * Revenge. Levelling adds nothing beyond the base class.
 */
using UnityEngine;

public class ThirstForRevenge : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, System.Collections.Generic.List<CharacterSkill> _activeSkills)
    {
        Alchemist alchemist = StageManager.instance.player as Alchemist;
        alchemist.LearnThirstForRevenge();
    }
}
