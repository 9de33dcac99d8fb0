/*
 * Moves a thrown yarn ball in straight hops each physics step. It first travels from the spawn
 * point to the destination over the thrown duration, then makes a set number of 0.65-second
 * bounces to random points 0.8 units away, and finally plays Stop. DefineParameters must run
 * first, since it arms the damage collider and sets the flag FixedUpdate checks.
 */
using UnityEngine;

public class BouncingYarnAttack : MonoBehaviour
{
	public GameObject impactPrefab;

	public Animator animator;

	public SoundEffectsManager soundEffectsManager;

	public GameObject damageEffect;

	public SkillDamageCollider damageCollider;

	private Vector3 destination;

	private bool isGoingToDestination;

	private float elapsedThrownTime;

	private float thrownDuration;

	private float bounceDuration;

	private Vector3 startPosition;

	private int skillDamage;

	private float skillKnockback;

	private float critChance;

	private int amountOfBounces;

	private bool shouldCauseImpact;

	private int currentAmountOfBounces;

	public void DefineParameters(Vector3 _destination, float _thrownDuration, int _skillDamage, float _skillKnockback, float _critChance, int _amountOfBounces, bool _shouldCauseImpact)
	{
		destination = _destination;
		thrownDuration = _thrownDuration;
		skillDamage = _skillDamage;
		skillKnockback = _skillKnockback;
		critChance = _critChance;
		amountOfBounces = _amountOfBounces;
		shouldCauseImpact = _shouldCauseImpact;
		// The start is read from the current transform, so the object must already sit at the
		// throw origin when this is called.
		startPosition = base.transform.position;
		damageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
		isGoingToDestination = true;
		bounceDuration = 0.65f;
	}

	private void Update()
	{
	}

	private void FixedUpdate()
	{
		ProcessMovement();
	}

	private void ProcessMovement()
	{
		if (!isGoingToDestination)
		{
			return;
		}
		elapsedThrownTime += Time.deltaTime;
		// Lerp clamps its factor at 1, so once the elapsed time reaches the duration the ball sits
		// exactly on the destination and the distance check below passes.
		base.transform.position = Vector3.Lerp(startPosition, destination, elapsedThrownTime / thrownDuration);
		if (!(Vector3.Distance(base.transform.position, destination) < 0.01f))
		{
			return;
		}
		if (currentAmountOfBounces < amountOfBounces)
		{
			currentAmountOfBounces++;
			elapsedThrownTime = 0f;
			startPosition = destination;
			thrownDuration = bounceDuration;
			// Atan2(1, 0) is 90 degrees; adding a random 0–360 sends each bounce in a random
			// direction.
			float bounceAngle = Mathf.Atan2(1f, 0f) * 180f / Mathf.PI + UnityEngine.Random.Range(0f, 360f);
			destination = new Vector3(destination.x + Mathf.Cos(bounceAngle * Mathf.Deg2Rad) * 0.8f, destination.y + Mathf.Sin(bounceAngle * Mathf.Deg2Rad) * 0.8f, 0f);
		}
		else
		{
			isGoingToDestination = false;
			base.transform.position = destination;
			animator.Play("Stop");
		}
	}
}
