/*
 * Controls one spawned earth-spike effect with three wave colliders. DefineParameters gives all
 * three colliders the same damage, knockback, and crit, optionally adds a defense-break debuff,
 * and plays the animation for the wave count. SetStatusEffects then adds the weapon's status
 * effects to every collider. SpawnMuddyPatch leaves a slowing mud area at the effect's position,
 * but only if the patch was enabled in DefineParameters.
 */
using System.Collections.Generic;
using UnityEngine;

public class EarthyThymeEffect : MonoBehaviour
{
    public Animator animator;
    public GameObject damageEffect;
    public GameObject muddyPatchPrefab;
    public DefenseBreakDebuff defBreakDebuff;

    public SkillDamageCollider spikeSkillDamageCollider;
    public SkillDamageCollider secondWaveSpikeSkillDamageCollider;
    public SkillDamageCollider thirdWaveSpikeSkillDamageCollider;

    private int skillDamage;
    private float skillKnockback;
    private float critChance;

    private int amountOfWaves;

    private bool isMuddyPatchActive;
    private float muddyPatchDuration;
    
    private List<StatusEffect> statusEffects = new List<StatusEffect>();
    private List<float> chancesToApplyStatus = new List<float>();
    private List<StatusEffect> afterDamageStatusEffects = new List<StatusEffect>();
    private List<float> chancesToApplyStatusAfterDamage = new List<float>();

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance,
        int _amountOfWaves, bool _isMuddyPatchActive, float _patchDuration,
        bool shouldCauseDefBreak, float defBreakChance)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        amountOfWaves = _amountOfWaves;
        isMuddyPatchActive = _isMuddyPatchActive;
        muddyPatchDuration = _patchDuration;
        
        // All three colliders get identical attributes whatever the wave count; the animation
        // chosen below decides which waves play.
        spikeSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        secondWaveSpikeSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        thirdWaveSpikeSkillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);

        if (shouldCauseDefBreak) {
            // The debuff is cloned so that setting effectStrength to 0.3 changes only this copy
            // and not the referenced original.
            defBreakDebuff = Instantiate(defBreakDebuff);
            defBreakDebuff.effectStrength = 0.3f;
            spikeSkillDamageCollider.SetStatusEffect(defBreakDebuff, defBreakChance, true);
            secondWaveSpikeSkillDamageCollider.SetStatusEffect(defBreakDebuff, defBreakChance, true);
            thirdWaveSpikeSkillDamageCollider.SetStatusEffect(defBreakDebuff, defBreakChance, true);
        }

        // Plays "Attack1", "Attack2" or "Attack3", so an animation state must exist for each wave
        // count used.
        animator.Play("Attack" + amountOfWaves.ToString());

    }

    public void SetStatusEffects(List<StatusEffect> weaponStatusEffects, List<float> statusEffectChances, 
        List<StatusEffect> weaponAfterDamageStatusEffect, List<float> afterDamageStatusEffectChances)
    {
        // The caller's lists are kept by reference, not copied.
        statusEffects = weaponStatusEffects;
        chancesToApplyStatus = statusEffectChances;
        afterDamageStatusEffects = weaponAfterDamageStatusEffect;
        chancesToApplyStatusAfterDamage = afterDamageStatusEffectChances;

        // Each effect list is paired by index with its chance list, so each chance list must be at
        // least as long as its effect list.
        for (int i = 0; i < statusEffects.Count; i++)
        {
            spikeSkillDamageCollider.SetStatusEffect(statusEffects[i],
                chancesToApplyStatus[i], false);
            secondWaveSpikeSkillDamageCollider.SetStatusEffect(statusEffects[i],
                chancesToApplyStatus[i], false);
            thirdWaveSpikeSkillDamageCollider.SetStatusEffect(statusEffects[i],
                chancesToApplyStatus[i], false);
        }
            
        for (int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            spikeSkillDamageCollider.SetStatusEffect(afterDamageStatusEffects[i],
                chancesToApplyStatusAfterDamage[i], true);
            secondWaveSpikeSkillDamageCollider.SetStatusEffect(afterDamageStatusEffects[i],
                chancesToApplyStatusAfterDamage[i], true);
            thirdWaveSpikeSkillDamageCollider.SetStatusEffect(afterDamageStatusEffects[i],
                chancesToApplyStatusAfterDamage[i], true);
        }
    }
    
    /// <summary>
    /// Does nothing unless DefineParameters enabled the patch. The patch's duration comes from the
    /// weapon, and its slow is fixed at 0.35.
    /// </summary>
    public void SpawnMuddyPatch()
    {
        if (isMuddyPatchActive)
        {
            MuddyArea newMuddyArea = Instantiate(muddyPatchPrefab, transform.position, Quaternion.identity).
                GetComponentInChildren<MuddyArea>();

            newMuddyArea.duration = muddyPatchDuration;
            newMuddyArea.caramelizedDebuff.slowStrength = 0.35f;
        }
    }
}
