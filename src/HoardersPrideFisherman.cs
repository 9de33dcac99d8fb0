/*
 * When applied to a Fisherman player, calls LearnHoardersPride; leveling only runs the base
 * level-up. The fishing skills add ceil(skillDamage × GetHoardersPrideDamageBuff()) to their
 * damage.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "HoardersPrideFisherman", menuName = "Player/Skill/HoardersPrideFisherman")]
public class HoardersPrideFisherman : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
  
    }
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Fisherman)
        {
            (StageManager.instance.player as Fisherman).LearnHoardersPride();
        }
    }



}
