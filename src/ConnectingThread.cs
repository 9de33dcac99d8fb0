/*
 * Keeps a thread sprite stretched between two transforms and reacts to two kinds of hit.
 * EletrocudeThread makes it pulse damage for a while and can call lightning from its first needle;
 * CutThread deals one-off damage, optionally cursing. Once a cut starts, Update stops adjusting,
 * ageing and pulsing the thread, and later calls are ignored. Both endings, expiry and
 * CutAnimationFinished, notify every listed needle with this transform's instance ID before
 * destroying the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConnectingThread : MonoBehaviour
{
	public SpriteRenderer spriteRenderer;

	public Animator animator;

	public Transform originPoint;

	public Transform connectingPoint;

	public float timeToDisappear;

	public BoxCollider2D threadCollider;

	public BoxCollider2D damageCollider;

	public SoundEffectsManager soundEffectsManager;

	public SkillDamageCollider skillDamageCollider;

	public StunDebuff stunDebuff;

	public CurseDebuff curseDebuff;

	private bool isEletrocuted;

	/// <summary>
	/// Needles this thread is attached to; each one is told by instance ID when the thread goes
	/// away.
	/// </summary>
	public List<GroundNeedle> groundNeedles = new List<GroundNeedle>();

	public bool hasDuration = true;

	private float yOffsetConnecting;

	private float yOffsetOrigin;

	private float elapsedTime;

	private float eletrocutionElapsedTime;

	private float eletrocutionDuration;

	private float eletrocuteDelayElapsedTime;

	private float eletrocuteDelay;

	private bool isBeingCut;

	private void OnDisable()
	{
		soundEffectsManager.StopLoopSound();
	}

	private void OnDestroy()
	{
		soundEffectsManager.StopLoopSound();
	}

	public void DefineOriginPoint(Transform _originPoint, float _yOffset)
	{
		originPoint = _originPoint;
		yOffsetOrigin = _yOffset;
	}

	public void DefineConnectingPoint(Transform _connectingPoint, float _yOffset)
	{
		connectingPoint = _connectingPoint;
		yOffsetConnecting = _yOffset;
	}

	private void Update()
	{
		if (!isBeingCut)
		{
			AdjustThread();
			ProcessEletrocute();
			elapsedTime += Time.deltaTime;
			if (elapsedTime > timeToDisappear)
			{
				foreach (GroundNeedle groundNeedle in groundNeedles)
				{
					groundNeedle.NotifyExpiredThread(base.transform.GetInstanceID());
				}
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	public void AdjustThread()
	{
		// Skipped while either end is missing, which leaves the last drawn length and angle.
		if (!(connectingPoint == null) && !(originPoint == null))
		{
			Vector3 originEnd = new Vector3(originPoint.position.x, originPoint.position.y + yOffsetOrigin, originPoint.position.z);
			Vector3 connectingEnd = new Vector3(connectingPoint.position.x, connectingPoint.position.y + yOffsetConnecting, connectingPoint.position.z);
			// Sprite width is the distance between the two offset ends: ends 3 apart horizontally
			// and 4 vertically give a width of 5.
			spriteRenderer.size = new Vector2(Vector3.Distance(originEnd, connectingEnd), spriteRenderer.size.y);
			Vector3 threadSpan = connectingEnd - originEnd;
			base.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(threadSpan.y, threadSpan.x) * 180f / Mathf.PI);
			// Both colliders are centred at half the length, so they cover the span along the
			// rotated local x axis from the transform's position.
			threadCollider.offset = new Vector2(spriteRenderer.size.x / 2f, threadCollider.offset.y);
			threadCollider.size = new Vector2(spriteRenderer.size.x, threadCollider.size.y);
			damageCollider.offset = new Vector2(spriteRenderer.size.x / 2f, threadCollider.offset.y);
			damageCollider.size = new Vector2(spriteRenderer.size.x, threadCollider.size.y);
		}
	}

	public void EletrocudeThread(int damage, float critChance, GameObject damageEffect, float duration, float _eletrocuteDelay, bool callLightningOnNeedles, bool isSuperLightning, bool shouldCauseStun, float stunChance, int skillID)
	{
		if (isBeingCut)
		{
			return;
		}
		damageCollider.enabled = true;
		eletrocutionElapsedTime = 0f;
		eletrocutionDuration = duration;
		skillDamageCollider.SetAttributes(damage, 0f, critChance, damageEffect, true);
		skillDamageCollider.skillID = 47;
		isEletrocuted = true;
		eletrocuteDelay = _eletrocuteDelay;
		animator.Play("Shock");
		if (shouldCauseStun)
		{
			skillDamageCollider.SetStatusEffect(stunDebuff, stunChance);
		}
		if (callLightningOnNeedles && groundNeedles.Count > 0)
		{
			// Only the first needle is asked for lightning, at five times the shock damage rounded
			// up: 13 becomes 65.
			groundNeedles[0].CallLightningBolt(Mathf.CeilToInt((float)damage * 5f), isSuperLightning, critChance, skillID);
		}
		soundEffectsManager.PlayLoopSound("event:/SFX/Player/Sewvia/Shocking_Threads");
	}

	private void ProcessEletrocute()
	{
		if (isBeingCut || !isEletrocuted)
		{
			return;
		}
		eletrocutionElapsedTime += Time.deltaTime;
		eletrocuteDelayElapsedTime += Time.deltaTime;
		// Each time the delay passes, the damage collider flips on or off, so damage comes in
		// pulses. With a 2-second duration and a 0.5 delay, it alternates between on and off in
		// half-second windows, starting on.
		if (eletrocuteDelayElapsedTime > eletrocuteDelay)
		{
			eletrocuteDelayElapsedTime = 0f;
			damageCollider.enabled = !damageCollider.enabled;
		}
		if (eletrocutionElapsedTime > eletrocutionDuration)
		{
			// When the duration ends the collider is forced off, whatever its toggle state.
			damageCollider.enabled = false;
			isEletrocuted = false;
			soundEffectsManager.StopLoopSound();
			animator.Play("Idle");
		}
	}

	public void CutThread(int damage, float critChance, GameObject damageEffect, bool shouldCauseCurse, float curseChance, int curseDamage, int skillID)
	{
		if (isBeingCut)
		{
			return;
		}
		// Set first, so Update freezes the thread and any later electrify or cut call returns
		// early.
		isBeingCut = true;
		damageCollider.enabled = true;
		skillDamageCollider.SetAttributes(damage, 0f, critChance, damageEffect, true);
		skillDamageCollider.skillID = skillID;
		animator.Play("Cut");
		if (shouldCauseCurse)
		{
			curseDebuff = UnityEngine.Object.Instantiate(curseDebuff);
			curseDebuff.damage = curseDamage;
			skillDamageCollider.SetStatusEffect(curseDebuff, curseChance);
		}
		soundEffectsManager.PlaySound("event:/SFX/Player/Sewvia/Cut_Threads");
	}

	private void CutAnimationFinished()
	{
		foreach (GroundNeedle groundNeedle in groundNeedles)
		{
			groundNeedle.NotifyExpiredThread(base.transform.GetInstanceID());
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
