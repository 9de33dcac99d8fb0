/*
 * Relays Lucky Charm to the player when it is a Fisherman: applying calls LearnLuckyCharm, and
 * each level-up calls IncreaseLuckyCharmLevel. In RodrigoDecoy.DefineOutcome a learned charm may
 * turn a Terrible draw into Bad, and otherwise increments its counter.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "LuckyCharm", menuName = "Player/Skill/LuckyCharm")]
public class LuckyCharm : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (StageManager.instance.player.characterClass == CharacterClass.Fisherman)
        {
            (StageManager.instance.player as Fisherman).IncreaseLuckyCharmLevel();
        }
    }
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Fisherman)
        {
            (StageManager.instance.player as Fisherman).LearnLuckyCharm();
        }

    }

}
