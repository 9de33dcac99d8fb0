/*
 * When applied to a Sculptor player, it calls LearnVolatileStatues on the Sculptor; for other
 * classes nothing happens.
 */
using System.Collections.Generic;
using UnityEngine;

public class VolatileStatue : CharacterSkill
{
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Sculptor)
        {
            Sculptor sculptor = StageManager.instance.player as Sculptor;
            sculptor.LearnVolatileStatues();
        }

    }
}
