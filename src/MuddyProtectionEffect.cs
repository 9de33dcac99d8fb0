/*
 * Mud ring effect that enables one ring per wave and gives each ring's skill collider damage,
 * knockback, crit chance and an optional slow. It then flips the ring colliders on and off every
 * timeBetweenAttacks until duration ends, and the object destroys itself. The looping sound stops
 * on disable and on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class MuddyProtectionEffect : MonoBehaviour
{
    public List<Collider2D> damageColliders = new List<Collider2D>();
    public List<SkillDamageCollider> skillDamageColliders = new List<SkillDamageCollider>();
    public List<GameObject> mudRings = new List<GameObject>();

    public SlowDebuff slowDebuff;
    public SoundEffectsManager soundEffectsManager;

    private float duration;
    private float timeBetweenAttacks;

    // Skill variables
    [Header("Skill attributes")]
    private int skillDamage;
    private float skillKnockback;
    private float critChance;

    private int amountOfWaves;

    private float elapsedTime;
    private float currentDamageElapsedTime;

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, int _amountOfWaves, float _timeBetweenAttacks, float _duration, bool shouldApplySlow, float slowStrength)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        amountOfWaves = _amountOfWaves;
        duration = _duration;
        timeBetweenAttacks = _timeBetweenAttacks;

        if (shouldApplySlow)
        {
            // The slow asset is cloned before its strength is set, so the shared asset stays
            // unchanged. Without a slow, the unmodified field is still passed to each collider.
            slowDebuff = Instantiate(slowDebuff);
            slowDebuff.slowMultiplier = slowStrength;
        }

        // The three lists are indexed together, so each must hold at least _amountOfWaves entries.
        for (int i = 0; i < _amountOfWaves; i++)
        {
            mudRings[i].SetActive(true);
            skillDamageColliders[i].SetAttributes(skillDamage, skillKnockback, critChance, true);
            skillDamageColliders[i].SetStatusEffect(slowDebuff, 1f, false);
        }

        soundEffectsManager.PlaySound("event:/SFX/Enemies/Croaking_Peak/Mud_Ring");
    }

    private void Update()
    {
        elapsedTime += Time.deltaTime;
        currentDamageElapsedTime += Time.deltaTime;

        if (currentDamageElapsedTime > timeBetweenAttacks)
        {
            currentDamageElapsedTime = 0f;
            for (int i = 0; i < amountOfWaves; i++)
            {
                // Toggling rather than enabling makes each collider alternate. With an interval of
                // 0.5, for example, it is on for about 0.5 s and then off for about 0.5 s.
                damageColliders[i].enabled = !damageColliders[i].enabled;
            }
        }

        if (elapsedTime > duration)
        {
            Destroy(gameObject);
        }
    }
}
