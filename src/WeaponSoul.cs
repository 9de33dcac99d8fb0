/*
 * Raises the Blacksmith player's weapon soul level both when the skill levels up and each time its
 * effect is applied; players of other classes are left alone.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponSoul : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        // The class is checked before the player is cast to Blacksmith.
        if (StageManager.instance.player.characterClass == CharacterClass.Blacksmith)
        {
            Blacksmith blacksmithPlayer = StageManager.instance.player as Blacksmith;
            blacksmithPlayer.IncreaseWeaponSoulLevel();
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        // Each application asks for one more increase, independent of the skill's current level.
        if (StageManager.instance.player.characterClass == CharacterClass.Blacksmith)
        {
            Blacksmith blacksmithPlayer = StageManager.instance.player as Blacksmith;
            blacksmithPlayer.IncreaseWeaponSoulLevel();
        }
    }
}
