/*
 * Passive skill that acts only when the player is a Seamstress. Applying it marks Apocalyptic
 * Fashion as learned, and each level-up raises her stored level, which the button and scissor
 * attacks read to set curse chance and damage.
 */
using UnityEngine;
using System.Collections.Generic;

public class ApocalypticFashion : CharacterSkill
{
	public override void LevelUpSkill()
	{
		base.LevelUpSkill();
		if (StageManager.instance.player.characterClass == CharacterClass.Seamstress)
		{
			(StageManager.instance.player as Seamstress).IncreaseApocalypticFashionLevel();
		}
	}

	public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
	{
		if (StageManager.instance.player.characterClass == CharacterClass.Seamstress)
		{
			(StageManager.instance.player as Seamstress).LearnApocalypticFashion();
		}
	}
}
