/*
 * Area attack spawned by the soothing sage weapon. DefineParameters gives every damage collider
 * the same damage plus a guaranteed sleep debuff and plays the animation for the wave count.
 * SetStatusEffects, called afterwards, layers the weapon's own status effects onto the same
 * colliders.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoothingSageEffect : MonoBehaviour
{
    public Animator animator;
    public List<SkillDamageCollider> skillDamageColliders = new List<SkillDamageCollider>();
    public GameObject damageEffect;
    public SleepDebuff sleepDebuff;

    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private int amountOfWaves;
    private List<StatusEffect> statusEffects = new List<StatusEffect>();
    private List<float> chancesToApplyStatus = new List<float>();
    private List<StatusEffect> afterDamageStatusEffects = new List<StatusEffect>();
    private List<float> chancesToApplyStatusAfterDamage = new List<float>();

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, int _amountOfWaves)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        amountOfWaves = _amountOfWaves;

        // Each effect object uses its own clone of the sleep debuff.
        sleepDebuff = Instantiate(sleepDebuff);

        for (int i = 0; i < skillDamageColliders.Count; i++)
        {
            skillDamageColliders[i].SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
            // Chance 1.0 means every hit applies sleep.
            skillDamageColliders[i].SetStatusEffect(sleepDebuff, 1.0f, true);
        }

        // The state name carries the wave count, so 3 waves plays Attack3; a state must exist for
        // each count the weapon sets, 1 to 3.
        animator.Play("Attack" + amountOfWaves);
    }

    public void SetStatusEffects(List<StatusEffect> weaponStatusEffects, List<float> statusEffectChances, List<StatusEffect> weaponAfterDamageStatusEffect, List<float> afterDamageStatusEffectChances)
    {
        // The lists are stored by reference; each chance list is indexed in step with its effect
        // list, so it needs at least as many entries.
        statusEffects = weaponStatusEffects;
        chancesToApplyStatus = statusEffectChances;
        afterDamageStatusEffects = weaponAfterDamageStatusEffect;
        chancesToApplyStatusAfterDamage = afterDamageStatusEffectChances;

        for (int i = 0; i < statusEffects.Count; i++)
        {
            for (int j = 0; j < skillDamageColliders.Count; j++)
            {
                // Every effect goes onto every collider; false marks this list and true marks the
                // after-damage list below.
                skillDamageColliders[j].SetStatusEffect(statusEffects[i], chancesToApplyStatus[i], false);
            }
        }

        for (int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            for (int j = 0; j < skillDamageColliders.Count; j++)
            {
                skillDamageColliders[j].SetStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
            }
        }
    }

}
