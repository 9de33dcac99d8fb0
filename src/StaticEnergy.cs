/*
 * Passive skill that, for a Seamstress player, unlocks Static Energy when applied and raises its
 * level on each level-up; other classes see no effect. The level it raises decides the stun chance
 * on Seamstress lightning bolts.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticEnergy : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (StageManager.instance.player.characterClass == CharacterClass.Seamstress)
        {
            Seamstress _seamstress = StageManager.instance.player as Seamstress; ;

            _seamstress.IncreaseStaticEnergyLevel();
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Seamstress)
        {
            Seamstress _seamstress = StageManager.instance.player as Seamstress; ;

            _seamstress.LearnStaticEnergy();
        }
    }

}
