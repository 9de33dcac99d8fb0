/*
 * Scissors that sit 0.16 above the character and turn toward the aim point every frame. Animation
 * callbacks drive the cycle: PrepareAnimationFinished allows one cut, PerformCut plays Cut and
 * uses a charge, and CutAnimationFinished prepares again or vanishes when none are left.
 * VanishFinished then destroys the object. DefineParameters sets the damage, optional bleeding and
 * the buttons' curse rules on the collider.
 */
using UnityEngine;

public class CuttingExcellenceAttack : MonoBehaviour
{
	public Animator animator;

	public GameObject damageEffect;

	public BleedingDebuff bleedingDebuff;

	public Transform scissorsTransform;

	public SoundEffectsManager soundEffectsManager;

	public CurseDebuff curseDebuff;

	private Transform characterTransform;

	public CuttingExcellenceSkillCollider skillDamageCollider;

	private int skillDamage;

	private float skillKnockback;

	private float critChance;

	private bool shouldCauseBleeding;

	private int currentCutAmount;

	/// <summary>
	/// False until the Prepare animation finishes, so cuts requested earlier are dropped.
	/// </summary>
	private bool canCut;

	public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, Transform _characterTransform, bool _shouldCauseBleeding, int _cutAmount)
	{
		skillDamage = _skillDamage;
		skillKnockback = _skillKnockback;
		critChance = _critChance;
		characterTransform = _characterTransform;
		shouldCauseBleeding = _shouldCauseBleeding;
		currentCutAmount = _cutAmount;
		skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
		if (shouldCauseBleeding)
		{
			// Bleeding is applied at chance 1 whenever the skill passed the flag.
			skillDamageCollider.SetStatusEffect(bleedingDebuff, 1f, true);
		}
		Seamstress seamstress = StageManager.instance.player.GetComponent<Seamstress>();
		bool shouldCauseCurse = false;
		float curseChance = 0f;
		// Same curse rules as the buttons: 40 damage at passive level 1 and 60 from level 2, with
		// chances of 0.35 at levels 1 and 2 and 0.5 at level 3.
		int damage = 40;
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
			curseDebuff = UnityEngine.Object.Instantiate(curseDebuff);
			curseDebuff.damage = damage;
		}
		if (shouldCauseCurse)
		{
			skillDamageCollider.SetStatusEffect(curseDebuff, curseChance);
		}
		// The curse flag, chance and damage are also handed to the collider when no curse is
		// learned; they are then false, 0 and 40.
		skillDamageCollider.DefineThreadCutParameters(shouldCauseCurse, curseChance, damage);
	}

	private void Update()
	{
		base.transform.position = new Vector3(characterTransform.position.x, characterTransform.position.y + 0.16f, characterTransform.position.z);
		Vector3 aimPoint;
		if (StageManager.instance.IsCharacterBeingControlledByGamedpad())
		{
			// With a gamepad the crosshair is the aim point; otherwise the mouse's screen position
			// is turned into a world point.
			aimPoint = StageManager.instance.GetCrosshairPosition();
		}
		else
		{
			aimPoint = StageManager.instance.mainCamera.ScreenToWorldPoint(UnityEngine.InputSystem.Mouse.current.position.ReadValue());
		}
		Vector2 aimDirection = (aimPoint - base.transform.position).normalized;
		// Only the angle from the x and y parts is used, so the direction's length does not
		// matter.
		base.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(aimDirection.y, aimDirection.x) * 180f / Mathf.PI);
	}

	public int GetAmountOfCuts()
	{
		return currentCutAmount;
	}

	public void PerformCut()
	{
		if (canCut)
		{
			animator.Play("Cut");
			canCut = false;
			currentCutAmount--;
		}
	}

	private void PrepareAnimationFinished()
	{
		canCut = true;
	}

	private void CutAnimationFinished()
	{
		if (currentCutAmount <= 0)
		{
			animator.Play("Vanish");
		}
		else
		{
			animator.Play("Prepare");
		}
	}

	private void VanishFinished()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
