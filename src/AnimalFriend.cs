/*
 * Character skill, creatable as an asset, whose effect goes to the Lumberjack's hatchet. Applying
 * it makes the hatchet learn Animal Friend, and each level up raises the hatchet's Animal Friend
 * level.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AnimalFriend", menuName = "Player/Skill/AnimalFriend")]
public class AnimalFriend : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        // For any other character class, only the base level up runs and the player is never cast
        // to Lumberjack.
        if (StageManager.instance.player.characterClass == CharacterClass.Lumberjack)
        {
            Lumberjack lumberjack = StageManager.instance.player as Lumberjack;
            lumberjack.GetHatchet().IncreaseAnimalFriendLevel();
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Lumberjack)
        {
            Lumberjack lumberjack = StageManager.instance.player as Lumberjack;
            lumberjack.GetHatchet().LearnAnimalFriend();
        }
    }
}
