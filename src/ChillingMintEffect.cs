/*
 * Drives a timed ring attack around its holder. DefineParameters switches on the first
 * amountOfWaves rings and configures their damage colliders, each with its own freeze chance and a
 * private copy of the freeze debuff. It also starts a looping sound. Update then flips those
 * colliders on and off at a fixed interval and destroys the object once the total duration passes.
 * SetStatusEffects reads amountOfWaves, so it must run after DefineParameters; before that the
 * count is 0 and no collider gets the extra effects. The loop sound is stopped on expiry, disable
 * and destroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChillingMintEffect : MonoBehaviour
{
    public List<Collider2D> damageColliders = new List<Collider2D>();
    public List<SkillDamageCollider> skillDamageColliders = new List<SkillDamageCollider>();
    public List<GameObject> blizzardRings = new List<GameObject>();
    public GameObject damageEffect;
    public FreezeDebuff freezeDebuff;
    public SoundEffectsManager soundEffectsManager;
    //Stat parameters
    private float duration;
    private float timeBetweenAttacks;
    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private int amountOfWaves;
    private float elapsedTime;
    /// <summary>
    /// Restarts at zero on every collider toggle, while elapsedTime keeps counting toward the total
    /// lifetime.
    /// </summary>
    private float currentDamageElapsedTime;

    private List<StatusEffect> statusEffects = new List<StatusEffect>();
    private List<float> chancesToApplyStatus = new List<float>();
    private List<StatusEffect> afterDamageStatusEffects = new List<StatusEffect>();
    private List<float> chancesToApplyStatusAfterDamage = new List<float>();

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, int _amountOfWaves, float _timeBetweenAttacks, float _duration, float extraFreezingChance)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        amountOfWaves = _amountOfWaves;
        duration = _duration;
        timeBetweenAttacks = _timeBetweenAttacks;

        //Instantiate instance of freeze
        freezeDebuff = Object.Instantiate(freezeDebuff);

        //Activate satements
        for (int i = 0; i < _amountOfWaves; i++)
        {
            // The ring, collider and damage-collider lists must each hold at least _amountOfWaves
            // entries, or the indexing throws. The freeze chance added to each collider is 0.35
            // plus the extra, so an extra of 0.1 gives 0.45.
            blizzardRings[i].SetActive(true);

            skillDamageColliders[i].SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);

            //Chance to cause freeze
            skillDamageColliders[i].SetStatusEffect(freezeDebuff, 0.35f + extraFreezingChance, false);
        }

        //Call sound
        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Agriana/Chilling_mint");
    }

    // Update is called once per frame
    void Update()
    {
        elapsedTime += Time.deltaTime;
        currentDamageElapsedTime += Time.deltaTime;
        // With timeBetweenAttacks 0.5, each active collider flips state about every 0.5 s, so hits
        // land in on/off pulses. Resetting to 0 drops any overshoot past the interval. An interval
        // of 0 or less flips the colliders every frame.
        if (currentDamageElapsedTime > timeBetweenAttacks)
        {
            //Reset time
            currentDamageElapsedTime = 0;
            //Toggle collider
            for (int i = 0; i < amountOfWaves; i++)
            {
                damageColliders[i].enabled = !damageColliders[i].enabled;
            }
        }

        // Destroy removes this object, so no further Update runs after expiry.
        if (elapsedTime > duration)
        {
            soundEffectsManager.StopLoopSound();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Keeps the caller's lists themselves rather than copies. Each chance list must be at least as
    /// long as its matching effect list, since they are read by the same index.
    /// </summary>
    public void SetStatusEffects(List<StatusEffect> weaponStatusEffects, List<float> statusEffectChances, List<StatusEffect> weaponAfterDamageStatusEffect, List<float> afterDamageStatusEffectChances)
    {
        statusEffects = weaponStatusEffects;
        chancesToApplyStatus = statusEffectChances;
        afterDamageStatusEffects = weaponAfterDamageStatusEffect;
        chancesToApplyStatusAfterDamage = afterDamageStatusEffectChances;

        //Add status effects
        for (int i = 0; i < statusEffects.Count; i++)
        {
            for (int d = 0; d < amountOfWaves; d++)
            {
                // Every effect goes onto every active wave's collider, so 2 effects with 3 waves
                // make 6 SetStatusEffect calls.
                skillDamageColliders[d].SetStatusEffect(statusEffects[i], chancesToApplyStatus[i], false);
            }
        }

        //Add others after damage effects
        for (int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            for (int d = 0; d < amountOfWaves; d++)
            {
                // The true flag marks these as after-damage effects, matching the weapon's
                // separate list.
                skillDamageColliders[d].SetStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
            }
        }
    }
}
