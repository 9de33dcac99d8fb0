/*
 * Active skill that spawns a CustomFittingEffect at the character and tells the Seamstress to
 * prepare; when preparation ends the effect gives her chargesAmount charges, which other skills
 * spend for guaranteed crits. Levels 2 and 4 shorten preparation by 20% and 30%, so 2 s becomes
 * 1.6 s and then 1.12 s. Level 3 cuts the cooldown by 20% and gives 2 charges, and level 5 gives
 * 4.
 */
using UnityEngine;

public class CustomFitting : CharacterSkill
{
	public GameObject skillPrefab;

	public float preparationDuration;

	private int chargesAmount = 1;

	public override void LevelUpSkill()
	{
		base.LevelUpSkill();
		if (currentLevel == 2)
		{
			preparationDuration -= preparationDuration * 0.2f;
		}
		else if (currentLevel == 3)
		{
			skillCooldown -= skillCooldown * 0.2f;
			baseSkillCooldown -= baseSkillCooldown * 0.2f;
			skillCooldownWithoutTempBuffs -= skillCooldownWithoutTempBuffs * 0.2f;
			chargesAmount = 2;
		}
		else if (currentLevel == 4)
		{
			preparationDuration -= preparationDuration * 0.3f;
		}
		else if (currentLevel == 5)
		{
			chargesAmount = 4;
		}
	}

	public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
	{
		CustomFittingEffect fittingEffect = Object.Instantiate(skillPrefab, characterTransform.position, Quaternion.identity).GetComponent<CustomFittingEffect>();
		Seamstress seamstress = StageManager.instance.player as Seamstress;
		seamstress.PrepareForCustomFitting();
		fittingEffect.DefineParameters(seamstress, preparationDuration, chargesAmount);
		isInCooldown = true;
	}
}
