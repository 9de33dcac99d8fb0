/*
 * Sets up one sculpt impact hit. DefineParameters plays the hit sound, picks the level animation
 * and gives all three level colliders the same damage, knockback, crit chance and skill ID. It
 * then adds Sculptor-only extras, namely the stun debuff and the chain-reaction flag.
 * SetStatusEffects passes weapon status effects to the same three colliders. Sculptor's block and
 * hurt reactions instantiate this through prefabs and call DefineParameters.
 */
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;

public class SculptImpact : MonoBehaviour
{
    /// <summary>
    /// All three colliders always receive identical attributes, skill ID and status effects.
    /// </summary>
    public SculptImpactDamageCollider skillDamageColliderLevel1;
    public SculptImpactDamageCollider skillDamageColliderLevel2;
    public SculptImpactDamageCollider skillDamageColliderLevel3;
    public GameObject damageEffect;
    public Animator animator;
    public bool isMarbleVersion;
    public SoundEffectsManager soundEffectsManager;
    public StunDebuff stunDebuff;
    /// <summary>
    /// When the player is a Sculptor, this is copied to the colliders, and a true value stops their
    /// statue hits from starting another chain reaction.
    /// </summary>
    public bool isChainReactionSculpt = false;
    int skillID;
    private List<StatusEffect> statusEffects = new List<StatusEffect>();
    private List<float> chancesToApplyStatus = new List<float>();
    private List<StatusEffect> afterDamageStatusEffects = new List<StatusEffect>();
    private List<float> chancesToApplyStatusAfterDamage = new List<float>();

    public void DefineParameters(int weaponDamage, float critChance, int impactLevel, float impactKnockback, int currentSculptCount, bool _isChainReactionSculpt, int _skillID, float _woodCritChanceBonus, float _marbleCritChanceBonus, float _sculptImpactBonusSizeMultiplier)
    {
        skillID = _skillID;
        isChainReactionSculpt = _isChainReactionSculpt;

        // The sound instance is created, given its parameters, attached to this transform, started
        // and released at once. FMOD frees a released instance after it stops playing.
        var soundEffect = RuntimeManager.CreateInstance("event:/SFX/Player/Chiselo/Sculpture_Hit");

        if (isMarbleVersion)
        {
            // Only the marble version sets Material to 1; wood keeps the event's default value.
            soundEffect.setParameterByName("Material", 1.0f);
        }

        // The sculpt count goes straight into PitchShift. Sculptor's reactions pass a random value
        // from 0 to 4.
        soundEffect.setParameterByName("PitchShift", currentSculptCount);
        RuntimeManager.AttachInstanceToGameObject(soundEffect, transform);
        soundEffect.start();
        soundEffect.release();

        // Impact level 1, or any value other than 2 or 3, plays no clip here and leaves the
        // animator in its default state.
        if (impactLevel == 2)
        {
            animator.Play("Level2");
        }
        else if (impactLevel == 3)
        {
            animator.Play("Level3");
        }

        // Both materials deal four times the weapon damage, so 14 becomes 56. Only the crit bonus
        // added to the base chance depends on the material.
        if (isMarbleVersion)
        {
            skillDamageColliderLevel1.SetAttributes(weaponDamage * 4, impactKnockback, critChance + _marbleCritChanceBonus, damageEffect, true);
            skillDamageColliderLevel2.SetAttributes(weaponDamage * 4, impactKnockback, critChance + _marbleCritChanceBonus, damageEffect, true);
            skillDamageColliderLevel3.SetAttributes(weaponDamage * 4, impactKnockback, critChance + _marbleCritChanceBonus, damageEffect, true);
        }
        else
        {
            skillDamageColliderLevel1.SetAttributes(weaponDamage * 4, impactKnockback, critChance + _woodCritChanceBonus, damageEffect, true);
            skillDamageColliderLevel2.SetAttributes(weaponDamage * 4, impactKnockback, critChance + _woodCritChanceBonus, damageEffect, true);
            skillDamageColliderLevel3.SetAttributes(weaponDamage * 4, impactKnockback, critChance + _woodCritChanceBonus, damageEffect, true);
        }

        skillDamageColliderLevel1.skillID = skillID;
        skillDamageColliderLevel2.skillID = skillID;
        skillDamageColliderLevel3.skillID = skillID;
            
        // Multiplies the prefab's existing scale, so a multiplier of 1 leaves it unchanged.
        transform.localScale *= _sculptImpactBonusSizeMultiplier; 
            // The class check comes before the cast. For other classes, the stun and
            // chain-reaction settings are skipped.
            if (StageManager.instance.player.characterClass == CharacterClass.Sculptor)
            {
                Sculptor sculptor = StageManager.instance.player as Sculptor;
                
                if (isMarbleVersion && sculptor.stunningDebrisLearned)
                {
                    // Each collider gets a 0.35 chance to stun, but only for marble impacts once
                    // stunning debris is learned.
                    skillDamageColliderLevel1.SetStatusEffect(stunDebuff, 0.35f);
                    skillDamageColliderLevel2.SetStatusEffect(stunDebuff, 0.35f);
                    skillDamageColliderLevel3.SetStatusEffect(stunDebuff, 0.35f);
                }

                if (isChainReactionSculpt)
                {
                    skillDamageColliderLevel1.isChainReactionSculpt = true;
                    skillDamageColliderLevel2.isChainReactionSculpt = true;
                    skillDamageColliderLevel3.isChainReactionSculpt = true;
                }
            }
    }


    public void SetStatusEffects(List<StatusEffect> weaponStatusEffects, List<float> statusEffectChances, List<StatusEffect> weaponAfterDamageStatusEffect, List<float> afterDamageStatusEffectChances)
    {
        // The lists are stored by reference, not copied. Each chance list is read with its effect
        // list's indices, so it must be at least as long, or the loop throws.
        statusEffects = weaponStatusEffects;
        chancesToApplyStatus = statusEffectChances;
        afterDamageStatusEffects = weaponAfterDamageStatusEffect;
        chancesToApplyStatusAfterDamage = afterDamageStatusEffectChances;

        for(int i = 0; i < statusEffects.Count; i++)
        {
            skillDamageColliderLevel1.SetStatusEffect(statusEffects[i], chancesToApplyStatus[i]);
            skillDamageColliderLevel2.SetStatusEffect(statusEffects[i], chancesToApplyStatus[i]);
            skillDamageColliderLevel3.SetStatusEffect(statusEffects[i], chancesToApplyStatus[i]);
        }

        // After-damage effects are registered through the same SetStatusEffect call as the regular
        // effects, each with its own chance.
        for(int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            skillDamageColliderLevel1.SetStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i]);
            skillDamageColliderLevel2.SetStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i]);
            skillDamageColliderLevel3.SetStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i]);
        }
    }
}
