/*
 * Clothing skill that sets the Fisherman's boat voyage damage bonus from the field for its current
 * level, 1 to 3.
 */
using FMODUnity;
using UnityEngine;

public class PenetratingHull : ClothingSkill
{
	public override void ApplySkillEffect(Character character, CharacterStats _characterStats)
	{
		base.ApplySkillEffect(character, _characterStats);
		Fisherman fisherman = character as Fisherman;
		// Each branch returns after its call; a level outside 1 to 3 applies no bonus here.
		if (this.currentLevel == 1)
		{
			fisherman.SetBoatVoyageDamageBonus(this.level1Increase);
			return;
		}
		if (this.currentLevel == 2)
		{
			fisherman.SetBoatVoyageDamageBonus(this.level2Increase);
			return;
		}
		if (this.currentLevel == 3)
		{
			fisherman.SetBoatVoyageDamageBonus(this.level3Increase);
		}
	}

	public float level1Increase;

	public float level2Increase;

	public float level3Increase;
}
