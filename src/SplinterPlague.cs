/*
 * A passive that, when applied to a Sculptor player, teaches the splinter plague through the
 * Sculptor; for any other class it has no effect.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "SplinterPlague", menuName = "Player/Skill/SplinterPlague")]
public class SplinterPlague : CharacterSkill
{
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Sculptor)
        {
            Sculptor sculptor = StageManager.instance.player as Sculptor;
            sculptor.LearnSplinterPlague();
        }

    }

}
