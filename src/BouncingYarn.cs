/*
 * Active skill that throws a yarn ball toward the aim direction and hands its tuning to a spawned
 * BouncingYarnAttack. Level-ups change the bounce count, damage and size, and SummonYarn reads
 * these at cast time. If a Seamstress has Custom Fitting active, one charge is spent and the throw
 * becomes a guaranteed crit.
 */
using UnityEngine;

public class BouncingYarn : CharacterSkill
{
	public float range = 1.5f;

	public GameObject skillPrefab;

	public float thrownDuration;

	/// <summary>
	/// Extra hops after the first landing: 1 at first, 2 at level 2, 3 at level 4 and 10 at level
	/// 5.
	/// </summary>
	private int amountOfBounces = 1;

	private bool shouldCauseImpact;

	private float sizeMultiplier = 1f;

	public override void LevelUpSkill()
	{
		base.LevelUpSkill();
		if (currentLevel == 2)
		{
			amountOfBounces = 2;
		}
		else if (currentLevel == 3)
		{
			// Level 3 adds half again to all three damage values, rounding the bonus up: 15
			// becomes 15 + 8 = 23.
			skillDamage += Mathf.CeilToInt((float)skillDamage * 0.5f);
			baseSkillDamage += Mathf.CeilToInt((float)baseSkillDamage * 0.5f);
			skillDamageWithoutTempBuffs += Mathf.CeilToInt((float)skillDamageWithoutTempBuffs * 0.5f);
		}
		else if (currentLevel == 4)
		{
			amountOfBounces = 3;
		}
		else if (currentLevel == 5)
		{
			amountOfBounces = 10;
			sizeMultiplier = 1.5f;
		}
	}

	public override int GetSkillDamageForNextLevel()
	{
		// At level 2 the preview shows the level-3 bonus applied to the unbuffed damage, so 20
		// becomes 30.
		if (currentLevel == 2)
		{
			return skillDamageWithoutTempBuffs + Mathf.CeilToInt((float)skillDamageWithoutTempBuffs * 0.5f);
		}
		return base.GetSkillDamageForNextLevel();
	}

	public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
	{
		float critChance = _critChance;
		if (StageManager.instance.player.characterClass == CharacterClass.Seamstress)
		{
			Seamstress seamstress = StageManager.instance.player as Seamstress;
			if (seamstress.IsCustomFittingActive())
			{
				seamstress.SpendCustomFitting();
				critChance = 1f;
			}
		}
		// The direction becomes an angle in degrees here, and SummonYarn converts it back to
		// radians to place the landing point range units from the character.
		SummonYarn(Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI, characterTransform, critChance);
		isInCooldown = true;
	}

	protected void SummonYarn(float angle, Transform characterTransform, float _critChance)
	{
		BouncingYarnAttack yarnAttack = UnityEngine.Object.Instantiate(skillPrefab, characterTransform.position, Quaternion.identity).GetComponent<BouncingYarnAttack>();
		Vector3 destination = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0f);
		yarnAttack.DefineParameters(destination, thrownDuration, skillDamage, skillKnockback, _critChance, amountOfBounces, shouldCauseImpact);
		yarnAttack.transform.localScale *= sizeMultiplier;
	}
}
