/*
 * Relays Food Chain to the player when it is a Fisherman: applying calls LearnFoodChain, and each
 * level-up calls IncreaseFoodChainLevel. RodrigoDecoy.DefineOutcome then adds the Food Chain buffs
 * to Great and Perfect, raises the buff after a Bad draw and resets it after Great or any other
 * non-Terrible draw.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "FoodChain", menuName = "Player/Skill/FoodChain")]
public class FoodChain : CharacterSkill
{
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (StageManager.instance.player.characterClass == CharacterClass.Fisherman)
        {
            (StageManager.instance.player as Fisherman).IncreaseFoodChainLevel();
        }
    }
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        if (StageManager.instance.player.characterClass == CharacterClass.Fisherman)
        {
            (StageManager.instance.player as Fisherman).LearnFoodChain();
        }
    }

}
