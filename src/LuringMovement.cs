/*
 * Clothing skill that gives the Fisherman both luring jump parameters, a damage increase and an
 * outcome increase, taken from the pair of fields for its current level.
 */
using FMODUnity;
using UnityEngine;

public class LuringMovement : ClothingSkill
{
	public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
	{
		base.ApplySkillEffect(character, _characterStats);
		Fisherman fisherman = character as Fisherman;
		// Levels 1 to 3 each pair that level's damage increase with its outcome increase, and each
		// branch returns after its call; any other level makes no call.
		if (this.currentLevel == 1)
		{
			fisherman.SetLuringJumpParameters(this.level1DamageIncrease, this.level1OutcomeIncrease);
			return;
		}
		if (this.currentLevel == 2)
		{
			fisherman.SetLuringJumpParameters(this.level2DamageIncrease, this.level2OutcomeIncrease);
			return;
		}
		if (this.currentLevel == 3)
		{
			fisherman.SetLuringJumpParameters(this.level3DamageIncrease, this.level3OutcomeIncrease);
		}
	}

	/// <summary>
	/// Damage values are passed as the first argument and outcome values as the second.
	/// </summary>
	public float level1DamageIncrease;

	public float level2DamageIncrease;

	public float level3DamageIncrease;

	public float level1OutcomeIncrease;

	public float level2OutcomeIncrease;

	public float level3OutcomeIncrease;
}
