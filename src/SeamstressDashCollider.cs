/*
 * Handles trigger contacts: enemies take this collider's damage, and special events are broken.
 * Threads are electrified and yarn balls exploded only once their multipliers are set above zero.
 * Both multipliers start at zero, so those two effects stay off until the setters are called.
 */
using UnityEngine;

public class SeamstressDashCollider : SkillDamageCollider
{
	public Seamstress seamstress;

	private float yarnPopperDamageMultiplier;

	private float electrifyingDesignDamageMultiplier;

	public void SetElectrifyingDesignDamageMultiplier(float amount)
	{
		electrifyingDesignDamageMultiplier = amount;
	}

	public void SetYarnPopperDamageMultiplier(float amount)
	{
		yarnPopperDamageMultiplier = amount;
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.CompareTag("Enemy"))
		{
			Enemy enemy = collision.GetComponent<Enemy>();
			DoDamage(enemy);
			return;
		}
		if (collision.CompareTag("SpecialEvent"))
		{
			collision.GetComponent<StageBreakableEvent>().Break();
			return;
		}
		if (collision.CompareTag("ConnectingThread"))
		{
			if (electrifyingDesignDamageMultiplier > 0f)
			{
				ConnectingThread thread = collision.GetComponent<ConnectingThread>();
				bool shouldCauseStun = false;
				float stunChance = 0f;
				// Stun chance follows the Static Energy level, giving 0.3, 0.4 or 0.5, and 0 at
				// any other level.
				if (seamstress != null && seamstress.IsStaticEnergyLearned())
				{
					shouldCauseStun = true;
					switch (seamstress.GetStaticEnergyLevel())
					{
					case 1:
						stunChance = 0.3f;
						break;
					case 2:
						stunChance = 0.4f;
						break;
					case 3:
						stunChance = 0.5f;
						break;
					}
				}
				// Shock damage is this collider's damage times the multiplier, rounded up (20 ×
				// 0.75 gives 15). It lasts 2 seconds, pulses every 0.5 and calls no needle
				// lightning.
				thread.EletrocudeThread(Mathf.CeilToInt((float)damage * electrifyingDesignDamageMultiplier), critChance, weaponHitEffect, 2f, 0.5f, callLightningOnNeedles: false, isSuperLightning: false, shouldCauseStun, stunChance, -1);
			}
		}
		else if (collision.CompareTag("YarnBall"))
		{
			Debug.Log("Collided with yarn ball");
			if (yarnPopperDamageMultiplier > 0f)
			{
				collision.GetComponentInParent<YarnBallProjectile>().ExplodeYarn(yarnPopperDamageMultiplier);
			}
		}
	}
}
