/*
 * Thrown fridge skill that glides to a target point and then emits a set number of freezing
 * bursts. DefineParameters configures the contact and burst colliders, scales the burst area and
 * particle radii by the range multiplier, and starts the throw. FixedUpdate moves the fridge, and
 * once StartFreezingBursts is called, Update alternates a burst phase, where the damage area is
 * live for its first 0.1 s, with a pause. When the counter reaches amountOfBursts at the end of a
 * burst, the hum stops, the damage holder is disabled and AttackStop plays.
 */
using UnityEngine;

public class FreezingFridge : MonoBehaviour
{
    public GameObject frostParticlesHolder;
    public GameObject poweredUpfrostParticlesHolder;
    public ParticleSystem freezingAirParticleSystem;
    public ParticleSystem snowflakeParticleSystem;
    public FrostedDebuff frostedDebuff;
    public FreezeDebuff freezeDebuff;

    public GameObject damageColliderHolder;
    public Collider2D damageColliderArea;

    public Animator animator;

    private Vector3 destination;
    private bool isGoingToDestination = false;
    private bool isBursting = false;
    /// <summary>
    /// True during the pause between bursts and false during a burst. It starts false, so the first
    /// burst runs as soon as bursting begins.
    /// </summary>
    private bool isBetweemBursts = false;
    private bool isLastBurstPoweredUp = false;
    private float elapsedThrownTime = 0f;
    private float elapsedTimeBetweenBursts = 0f;
    private float elapsedBurstingTime = 0f;
    private float timeBetweenBursts = 0f;
    private float burstDuration = 0f;
    private float thrownDuration = 0f;
    private float burstRangeMultiplier = 0f;
    private Vector3 startPosition;
    public SoundEffectsManager soundEffectsManager;

    public GameObject damageEffect;
    public GameObject iceDamageEffect;
    public SkillDamageCollider fridgeDamageCollider;
    public SkillDamageCollider freezeBurstDamageCollider;

    private int skillDamage = 0;

    private float skillKnockback = 0f;

    private float critChance = 0f;

    private int amountOfBursts = 0;
    /// <summary>
    /// Counts bursts started, not finished: StartFreezingBursts counts the first, and each pause
    /// end adds one.
    /// </summary>
    private int currentAmountOfBursts = 0;

    public void DefineParameters(Vector3 _destination, float _timeBetweenBursts, float _thrownDuration, int _skillDamage, float _skillKnockback, float _critChance, int _amountOfBursts, 
        float _burstDuration, float _burstRangeMultiplier, bool _isLastBurstPoweredUp, bool shouldCauseFreeze, float freezeChance)
    {
        destination = _destination;
        timeBetweenBursts = _timeBetweenBursts;
        thrownDuration = _thrownDuration;
        amountOfBursts = _amountOfBursts;
        burstDuration = _burstDuration;
        burstRangeMultiplier = _burstRangeMultiplier;
        currentAmountOfBursts = 0;
        isLastBurstPoweredUp = _isLastBurstPoweredUp;

        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        // Scales relative to the existing scale: 1.5 makes the area half again as large, and a
        // powered-up last burst doubles that to 3 times.
        damageColliderHolder.transform.localScale *= burstRangeMultiplier;

        ParticleSystem.ShapeModule freezingAirshape = freezingAirParticleSystem.shape;
        freezingAirshape.radius *= burstRangeMultiplier;

        ParticleSystem.ShapeModule snowflakeShape = snowflakeParticleSystem.shape;
        snowflakeShape.radius *= burstRangeMultiplier;
        
        startPosition = transform.position;

        // The contact collider knocks back; the burst collider has no knockback and uses the ice
        // effect. Both apply frosted at chance 1 and, when enabled, freeze at freezeChance.
        fridgeDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        fridgeDamageCollider.SetStatusEffect(frostedDebuff, 1f, false);
        freezeBurstDamageCollider.SetAttributes(skillDamage, 0f, critChance, iceDamageEffect, true);
        freezeBurstDamageCollider.SetStatusEffect(frostedDebuff, 1f, false);

        if (shouldCauseFreeze)
        {
            fridgeDamageCollider.SetStatusEffect(freezeDebuff, freezeChance, false);
            freezeBurstDamageCollider.SetStatusEffect(freezeDebuff, freezeChance, false);
        }
        
        // Set last, so movement begins only after every value is in place.
        isGoingToDestination = true;
    }

    private void Update()
    {
        ProcessFreezingBursts();
    }

    private void FixedUpdate()
    {
        ProcessMovement();
    }

    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }


    private void ProcessFreezingBursts()
    {
        if (isBursting)
        {
            if (isBetweemBursts)
            {
                elapsedTimeBetweenBursts += Time.deltaTime;

                // When the pause ends, the next burst starts: counter up, particles on, sound
                // played and the damage area enabled again.
                if (elapsedTimeBetweenBursts > timeBetweenBursts)
                {
                    elapsedTimeBetweenBursts = 0f;
                    isBetweemBursts = false;
                    currentAmountOfBursts++;

                    if (isLastBurstPoweredUp)
                    {
                        // Only a burst started from a pause can be powered up, so with
                        // amountOfBursts 1 the single burst never is. The last one deals double
                        // damage over a doubled area.
                        if (currentAmountOfBursts >= amountOfBursts)
                        {
                            freezeBurstDamageCollider.SetAttributes(skillDamage*2, 0f, critChance, iceDamageEffect, true);
                            damageColliderHolder.transform.localScale *= 2;
                            poweredUpfrostParticlesHolder.SetActive(true);
                        }
                        else
                        {
                            frostParticlesHolder.SetActive(true);
                        }
                    }
                    else
                    {
                        frostParticlesHolder.SetActive(true);
                    }

                    soundEffectsManager.PlaySound("event:/SFX/Player/Chef/Fridge_ColdWind");
                    damageColliderArea.enabled = true;
                }
            }
            else
            {
                elapsedBurstingTime += Time.deltaTime;

                // The area is live only in the first 0.1 s of each burst, so damage is dealt only
                // in that window.
                if (elapsedBurstingTime > 0.1f)
                {
                    damageColliderArea.enabled = false;
                }

                if (elapsedBurstingTime > burstDuration)
                {
                    elapsedBurstingTime = 0f;
                    isBetweemBursts = true;
                    frostParticlesHolder.SetActive(false);

                    // With amountOfBursts 3, StartFreezingBursts sets 1 and the pauses raise it to
                    // 2 and 3. This check then stops after the third burst ends.
                    if (currentAmountOfBursts >= amountOfBursts)
                    {
                        isBursting = false;
                        soundEffectsManager.StopLoopSound();
                        damageColliderHolder.SetActive(false);
                        animator.Play("AttackStop");
                    }
                }
            }
        }
    }

    private void ProcessMovement()
    {
        if (isGoingToDestination)
        {
            elapsedThrownTime += Time.deltaTime;

            // Lerp clamps its factor at 1, so the fridge lands on destination once thrownDuration
            // has passed. With 0.5 s it is halfway after 0.25 s.
            transform.position = Vector3.Lerp(startPosition, destination, elapsedThrownTime / thrownDuration);

            // Snaps to the exact point when within 0.01 and ends the movement.
            if (Vector3.Distance(transform.position, destination) < 0.01f)
            {
                isGoingToDestination = false;
                transform.position = destination;
            }
        }
    }

    public void StartFreezingBursts()
    {
        // Repeat calls are ignored while bursting.
        if (isBursting)
        {
            return;
        }
        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Chef/Fridge_Hum");
        // The first burst is counted here, before any pause.
        currentAmountOfBursts++;
        isBursting = true;
        frostParticlesHolder.SetActive(true);
        damageColliderHolder.SetActive(true);
    }
}
