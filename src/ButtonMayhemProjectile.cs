/*
 * Drives one orbiting button. SetParameters sets damage, an optional curse, the start angle and
 * colour; FixedUpdate then moves the button on a flattened orbit around the player while Update
 * times the orbit. When time runs out, StopButton either launches the button outward for half a
 * second before it is destroyed, or plays Stop and halts the orbit. The looping sound stops when
 * the object is disabled or destroyed.
 */
using UnityEngine;

public class ButtonMayhemProjectile : MonoBehaviour
{
	public SkillDamageCollider skillDamageCollider;

	public Animator animator;

	public GameObject damageEffect;

	public CurseDebuff curseDebuff;

	public SoundEffectsManager soundEffectsManager;

	private float rotationSpeed;

	private float currentAngle;

	private bool isRotating;

	private float elapsedTime;

	private float skillDuration;

	private bool isLaunched;

	private bool shouldLaunchButton;

	private Vector3 launchDirection;

	private float launchSpeed = 6f;

	/// <summary>
	/// Seconds a launched button keeps flying before it is destroyed; Update reuses elapsedTime for
	/// this after resetting it when the orbit ends.
	/// </summary>
	private float timeToDisappear = 0.5f;

	private Transform playerTransform;

	private float rotationRadius = 1f;

	private float positionX;

	private float positionY;

	private float initialRotation;

	private float finalRotation;

	private void OnDisable()
	{
		soundEffectsManager.StopLoopSound();
	}

	private void OnDestroy()
	{
		soundEffectsManager.StopLoopSound();
	}

	private void Update()
	{
		if (isLaunched)
		{
			elapsedTime += Time.deltaTime;
			if (elapsedTime > timeToDisappear)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
		else if (isRotating)
		{
			elapsedTime += Time.deltaTime;
			if (elapsedTime > skillDuration)
			{
				elapsedTime = 0f;
				StopButton();
			}
		}
	}

	private void FixedUpdate()
	{
		if (isRotating)
		{
			positionX = playerTransform.position.x + Mathf.Cos(currentAngle) * rotationRadius;
			// The vertical offset is divided by 1.67, so the orbit is an ellipse of radius 1
			// across and about 0.6 up, centred 0.16 above the player.
			positionY = playerTransform.position.y + 0.16f + Mathf.Sin(currentAngle) * rotationRadius / 1.67f;
			base.transform.position = new Vector2(positionX, positionY);
			currentAngle += Time.fixedDeltaTime + rotationSpeed;
			// Once the angle reaches the start angle plus 360 it wraps back to the start, which
			// keeps the value bounded.
			if (currentAngle >= finalRotation)
			{
				currentAngle = initialRotation;
			}
		}
		if (isLaunched)
		{
			base.transform.position += launchSpeed * Time.fixedDeltaTime * launchDirection;
		}
	}

	public void StopButton()
	{
		if (shouldLaunchButton)
		{
			// The launch direction points from the orbit centre out through the button's current
			// spot, so the button flies straight away from the player.
			launchDirection = (base.transform.position - new Vector3(playerTransform.position.x, playerTransform.position.y + 0.16f, playerTransform.position.z)).normalized;
			isRotating = false;
			isLaunched = true;
		}
		else
		{
			animator.Play("Stop");
			isRotating = false;
		}
	}

	public void SetParameters(int _damage, float _critChance, float _initialRotation, float _rotationSpeed, float _skillDuration, bool _shouldShootButton, Transform _playerTransform, bool playSound)
	{
		rotationSpeed = _rotationSpeed;
		initialRotation = _initialRotation;
		currentAngle = initialRotation;
		finalRotation = 360f + _initialRotation;
		Seamstress seamstress = StageManager.instance.player.GetComponent<Seamstress>();
		bool shouldCauseCurse = false;
		float curseChance = 0f;
		// Curse damage is 40 at passive level 1 and 60 from level 2; the chance is 0.35 at
		// levels 1 and 2 and 0.5 at level 3.
		int damage = 40;
		// Without the learned passive no curse is attached; a level outside 1–3 keeps the curse
		// with chance 0 and damage 40.
		if (seamstress != null && seamstress.IsApocalypticFashionLearned())
		{
			shouldCauseCurse = true;
			switch (seamstress.GetApocalypticFashionLevel())
			{
			case 1:
				curseChance = 0.35f;
				break;
			case 2:
				curseChance = 0.35f;
				damage = 60;
				break;
			case 3:
				curseChance = 0.5f;
				damage = 60;
				break;
			}
			// Works on a clone, so setting its damage leaves the debuff the field first referenced
			// unchanged.
			curseDebuff = UnityEngine.Object.Instantiate(curseDebuff);
			curseDebuff.damage = damage;
		}
		if (shouldCauseCurse)
		{
			skillDamageCollider.SetStatusEffect(curseDebuff, curseChance);
		}
		skillDamageCollider.SetAttributes(_damage, 0f, _critChance, damageEffect, true);
		playerTransform = _playerTransform;
		isRotating = true;
		skillDuration = _skillDuration;
		shouldLaunchButton = _shouldShootButton;
		playerTransform = _playerTransform;
		// Integer Random.Range excludes the upper bound, so the colour index runs from 0 to 5.
		int colorIndex = UnityEngine.Random.Range(0, 6);
		animator.SetFloat("color", colorIndex);
		positionX = playerTransform.position.x + Mathf.Cos(currentAngle) * rotationRadius;
		positionY = playerTransform.position.y + 0.16f + Mathf.Sin(currentAngle) * rotationRadius / 1.67f;
		base.transform.position = new Vector2(positionX, positionY);
		if (playSound)
		{
			soundEffectsManager.PlayLoopSound("event:/SFX/Player/Sewvia/Buttons");
		}
	}
}
