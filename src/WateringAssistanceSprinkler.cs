/*
 * Sprinkler placed by WateringAssistance. DefineParameters configures the damage collider, scales
 * the indicator and rain to the area multiplier, and starts the loop sound. Once StartSpewingWater
 * has run, Update pulses the damage collider until the duration ends and then plays the stop
 * animation.
 */
using UnityEngine;

public class WateringAssistanceSprinkler : MonoBehaviour
{
    public GameObject rainObject;
    public ParticleSystem rainParticle;
    public Transform circleIndicator;
    public WateringCanDamageCollider skillDamageCollider;
    public Collider2D damageCollider;
    public GameObject bluntDamageEffect;

    public SoundEffectsManager soundEffectsManager;
    public Animator animator;

    int skillDamage;
    float skillKnockback;
    float critChance;
    float skillDuration;
    float damageIntervals;

    float elapsedTime;
    float currentDamageElapsedTime;
    bool isVanishing;
    bool isSpewingWater;
    void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    void Update()
    {
        if(isSpewingWater)
        {
            if(!isVanishing)
            {
                // Both clocks run only while water is spewing and the sprinkler is not vanishing,
                // so the duration counts from StartSpewingWater.
                elapsedTime += Time.deltaTime;
                currentDamageElapsedTime += Time.deltaTime;

                if(elapsedTime < skillDuration)
                {
                    // Flipping the collider at each interval alternates on and off phases. With an
                    // interval of 0.5 the state changes about every half second, and any time past
                    // the interval is dropped on reset.
                    if(currentDamageElapsedTime > damageIntervals)
                    {
                        currentDamageElapsedTime = 0f;
                        damageCollider.enabled = !damageCollider.enabled;
                    }
                }
                else
                {
                    animator.Play("Stop");
                    soundEffectsManager.SetParameterForCurrentLoopingSound("End", 1f);
                    isVanishing = true;
                }
            }
        }

    }

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, float duration, float areaMultiplier, float _damageIntervals)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        damageIntervals = _damageIntervals;
        skillDuration = duration;

        skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, bluntDamageEffect, true);

        // Multiplies the current scales, so an area multiplier of 2 doubles both the indicator and
        // the rain shape.
        circleIndicator.localScale = circleIndicator.localScale * areaMultiplier;
        var particleShape = rainParticle.shape;
        particleShape.scale = particleShape.scale * areaMultiplier;
        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Agriana/Sprinkler");
    }

    void StartSpewingWater()
    {
        if(!isSpewingWater)
        {
            isSpewingWater = true;
            rainObject.SetActive(true);
        }
    }
}
