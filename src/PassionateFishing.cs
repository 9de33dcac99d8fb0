/*
 * Relays Passionate Fishing to the player when it is a Fisherman: applying calls
 * LearnPassionateFishing, and each level-up calls IncreasePassionateFishingLevel. Once it is
 * learned, the fishing skills' CheckPassionateFishing lowers cooldownTimer after Terrible and
 * raises it after Great or Perfect, each time by skillCooldown × the current strength.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "PassionateFishing", menuName = "Player/Skill/PassionateFishing")]
public class PassionateFishing : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (StageManager.instance.player.characterClass == CharacterClass.Fisherman)
        {
            (StageManager.instance.player as Fisherman).IncreasePassionateFishingLevel();
        }
    }
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Fisherman)
        {
            (StageManager.instance.player as Fisherman).LearnPassionateFishing();
        }
    }


}
