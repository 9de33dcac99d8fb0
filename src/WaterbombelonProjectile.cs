/*
 * Thrown watermelon that slides from its spawn point to a destination over thrownDuration seconds,
 * then spawns an explosion that damages, waters crops and applies status effects. The owning
 * weapon calls DefineParameters, which records the start position and starts the movement, and
 * then SetStatusEffects. FixedUpdate moves the melon until it arrives, when SpawnExplosion passes
 * every stored value to the explosion and destroys the projectile.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterbombelonProjectile : MonoBehaviour
{
    public Animator animator;
    public GameObject explosionPrefab;
    public Transform explosionSpawnPoint;
    public SkillDamageCollider skillDamageCollider;
    public SoundEffectsManager soundEffectsManager;

    Vector3 destination;
    bool isGoingToDestination;

    float elapsedThrownTime;
    float thrownDuration;
    Vector3 startPosition;
    int skillDamage;
    float skillKnockback;
    float critChance;
    GameObject hitEffect;
    bool shouldWaterCrops;
    int timesToWater = 1;

    List<StatusEffect> statusEffects = new List<StatusEffect>();
    List<float> chancesToApplyStatus = new List<float>();
    List<StatusEffect> afterDamageStatusEffects = new List<StatusEffect>();
    List<float> chancesToApplyStatusAfterDamage = new List<float>();
    float explosionSizeMultiplier;

    /// <summary>
    /// Both OnDestroy and OnDisable stop the slide loop sound that DefineParameters may start, so
    /// the sound stops whenever the projectile is disabled or destroyed.
    /// </summary>
    void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    public void DefineParameters(Vector3 _destination, float _thrownDuration, int _skillDamage, float _skillKnockback, float _critChance, bool _shouldWaterCrops, GameObject _hitEffect, bool _hasShieldEquiped,
        float _explosionSizeMultiplier, int _timesToWater)
    {
        destination = _destination;
        thrownDuration = _thrownDuration;
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        shouldWaterCrops = _shouldWaterCrops;
        hitEffect = _hitEffect;
        timesToWater = _timesToWater;
        explosionSizeMultiplier = _explosionSizeMultiplier;

        // The current position becomes the start of the interpolation, so the object must already
        // be at its spawn point when this is called.
        startPosition = transform.position;
        isGoingToDestination = true;

        // With a shield equipped the melon rolls, and its own collider is given the skill damage
        // and zero knockback for the trip.
        if (_hasShieldEquiped)
        {
            animator.Play("Roll");
            skillDamageCollider.SetAttributes(skillDamage, 0, critChance, hitEffect, true);
            soundEffectsManager.PlayLoopSound("event:/SFX/Player/Agriana/Watermelon_slide");
        }
    }

    public void SetStatusEffects(List<StatusEffect> weaponStatusEffects, List<float> statusEffectChances, List<StatusEffect> weaponAfterDamageStatusEffect, List<float> afterDamageStatusEffectChances)
    {
        // Stores the caller's list references, not copies. Each effect list is read by index
        // against its chance list, so every chance list must be at least as long as its effect
        // list.
        statusEffects = weaponStatusEffects;
        chancesToApplyStatus = statusEffectChances;
        afterDamageStatusEffects = weaponAfterDamageStatusEffect;
        chancesToApplyStatusAfterDamage = afterDamageStatusEffectChances;
    }

    void FixedUpdate()
    {
        ProcessMovement();
    }

    void ProcessMovement()
    {
        if (isGoingToDestination)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep. Lerp clamps its
            // fraction at 1, so the melon reaches the destination once elapsed time equals
            // thrownDuration, for example after 0.5 seconds with a duration of 0.5.
            elapsedThrownTime += Time.deltaTime;
            transform.position = Vector3.Lerp(startPosition, destination, elapsedThrownTime / thrownDuration);

            // Snapping within 0.01 units puts the explosion exactly at the destination, and
            // clearing the flag makes it spawn only once.
            if (Vector3.Distance(transform.position, destination) < 0.01f)
            {
                isGoingToDestination = false;
                transform.position = destination;
                SpawnExplosion();
            }
        }
    }

    void SpawnExplosion()
    {
        soundEffectsManager.StopLoopSound();
        GameObject explosionInstance = Instantiate(explosionPrefab, explosionSpawnPoint.position, Quaternion.identity);
        WaterbombelonSkillCollider waterbombelon = explosionInstance.GetComponent<WaterbombelonSkillCollider>();
        // The explosion gets double the knockback, and its current scale is multiplied, so a
        // multiplier of 1.5 makes it half again as large.
        waterbombelon.SetAttributes(skillDamage, skillKnockback * 2f, critChance, hitEffect, true);
        waterbombelon.shouldWaterCrops = shouldWaterCrops;
        waterbombelon.waterAmount = timesToWater;
        waterbombelon.transform.localScale *= explosionSizeMultiplier;
        for (int i = 0; i < statusEffects.Count; i++)
        {
            waterbombelon.SetStatusEffect(statusEffects[i], chancesToApplyStatus[i], false);
        }
        for (int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            waterbombelon.SetStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
        }
        Destroy(gameObject);
    }

}
