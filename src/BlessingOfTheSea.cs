/*
 * Relays Blessing of the Sea to the player when it is a Fisherman. Applying the skill calls
 * LearnBlessingOfTheSea, and each level-up calls IncreaseBlessingOfTheSeaLevel after the base
 * level-up. RodrigoDecoy.DefineOutcome later reads the Fisherman's Great and Perfect bonuses from
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlessingOfTheSea : CharacterSkill
{ 
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (StageManager.instance.player.characterClass == CharacterClass.Fisherman)
        {
            (StageManager.instance.player as Fisherman).IncreaseBlessingOfTheSeaLevel();
        }
    }
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Fisherman)
        {
            (StageManager.instance.player as Fisherman).LearnBlessingOfTheSea();
        }
    }


}
