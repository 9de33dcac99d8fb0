/*
 * Clothing skill that runs the base effect and then passes the Fisherman the whole-number bobber
 * ripple damage stored for its current level.
 */
using FMODUnity;
using UnityEngine;

public class BobberRipple : ClothingSkill
{
	public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
	{
		base.ApplySkillEffect(character, _characterStats);
		Fisherman fisherman = character as Fisherman;
		// Only levels 1 to 3 have a value, and each branch returns after its call; any other level
		// makes no call.
		if (this.currentLevel == 1)
		{
			fisherman.SetBobberRippleDamage(this.level1Increase);
			return;
		}
		if (this.currentLevel == 2)
		{
			fisherman.SetBobberRippleDamage(this.level2Increase);
			return;
		}
		if (this.currentLevel == 3)
		{
			fisherman.SetBobberRippleDamage(this.level3Increase);
		}
	}

	public int level1Increase;

	public int level2Increase;

	public int level3Increase;
}
