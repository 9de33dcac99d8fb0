/*
 * Applies a skill hit to each enemy whose trigger it enters, and breaks special stage events. Its
 * attributes are set from outside through SetAttributes and SetStatusEffect. A hit rolls the
 * critical, applies the before-damage status effects, deals the damage, rolls optional healing for
 * the player and then applies the after-damage status effects. Status effects and their chances
 * are kept in parallel lists that are paired by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*
    This class is intended to be used by player attacks, specially skills. The characters weapon attack
    does not use this class because the damage can be changed while it is ocurring, using a function inside Character class.
*/

public class SkillDamageCollider : MonoBehaviour
{
    //Id caso seja uma skill para ser tratada no character, caso seja apenas uma forma de dar dano, pode ser -1
    public int skillID = -1;
    public int damage;
    public float knockbackStrength;
    public float critChance;
    public GameObject weaponHitEffect;
    /// <summary>
    /// Holds the chance for the entry of statusEffects at the same index; the two lists must stay
    /// the same length, which SetStatusEffect keeps by adding to both together.
    /// </summary>
    [SerializeField] protected List<float> chancesToApplyStatus = new List<float>();
    public List<StatusEffect> statusEffects = new List<StatusEffect>();
    public List<StatusEffect> afterDamageStatusEffects = new List<StatusEffect>();
    protected List<float> chancesToApplyStatusAfterDamage = new List<float>();
    /// <summary>
    /// A chance from 0 to 1, rolled separately for each enabled heal trigger; a value of 0 turns
    /// healing off.
    /// </summary>
    public float healChance = 0;
    public bool healOnHit = false;
    public bool healOnKill = false;
    protected bool shouldHitEffectRotate;

    public void SetAttributes(int _damage, float knockback, float _critChance, GameObject _weaponHitEffect, bool _shouldHitEffectRotate){

        damage = _damage;
        knockbackStrength = knockback;
        critChance = _critChance;
        weaponHitEffect = _weaponHitEffect;
        shouldHitEffectRotate = _shouldHitEffectRotate;

    }

    /// <summary>
    /// Leaves weaponHitEffect unchanged, so a hit effect set earlier or in the inspector is kept.
    /// </summary>
    public void SetAttributes(int _damage, float knockback, float _critChance, bool _shouldHitEffectRotate = true){

        damage = _damage;
        knockbackStrength = knockback;
        critChance = _critChance;
        shouldHitEffectRotate = _shouldHitEffectRotate;

    }

    public void SetStatusEffect(StatusEffect effect, float chanceToApply = 1f, bool isStatusAppliedAfterDamage = false){

        bool containsEffect = false;

        // An effect name already present in either list blocks the new effect, and the existing
        // chance is not updated.
        foreach(StatusEffect element in statusEffects){
            if(element.effectName == effect.effectName){
                containsEffect = true;
                break;
            }
        }   
        foreach(StatusEffect element in afterDamageStatusEffects){
            if(element.effectName == effect.effectName){
                containsEffect = true;
                break;
            }
        }


        if(!containsEffect){

            if(isStatusAppliedAfterDamage){
                afterDamageStatusEffects.Add(effect);
                chancesToApplyStatusAfterDamage.Add(chanceToApply);
                return;
            }

            statusEffects.Add(effect);
            chancesToApplyStatus.Add(chanceToApply);
        }

    }

    public void UpdateDamage(int _damage){

        damage = _damage;

    }

    public virtual void DoDamage(Enemy enemy){

        bool critted;
        // A value of exactly 1 or 0 skips the roll and ignores the enemy's extra critical chance.
        if(critChance == 1){ //always hits critical, good for chararcter skills
            critted = true;
        }
        else if(critChance == 0){ //always hit normal, good for chararcter skills
            critted = false;
        }
        else{ //use normal odds
            float chanceToCritical = critChance + enemy.GetExtraChanceToReceiveCritical();
            // For example, critChance 0.2 plus an extra 0.1 from the enemy gives a critical on any
            // roll below 0.3.
            critted = UnityEngine.Random.Range(0f,1f) < chanceToCritical ? true : false;
        }

        // Status effects are applied before the damage call and after-damage effects after it, so
        // the order of these three calls matters.
        TryToApplyStatus(enemy);
        enemy.DoDamageToEnemy(damage, knockbackStrength, transform.position, critted, weaponHitEffect, shouldHitEffectRotate, skillID);

        if(healChance > 0){
            if(healOnHit && UnityEngine.Random.Range(0f,1f) < healChance){

                StageManager.instance.player.HealCharacter(1);

            }

            // Checked after the damage call so that a killing blow counts; both heal rolls can
            // succeed on the same hit, healing 2 in total.
            if(healOnKill && enemy.IsEnemyDead() && UnityEngine.Random.Range(0f,1f) < healChance){
                
                StageManager.instance.player.HealCharacter(1);

            }
        }

        TryToApplyStatusAfterDamage(enemy);
    }

    void OnTriggerEnter2D(Collider2D collision){

        // The tag decides the kind of target; a collider tagged Enemy is expected to carry an
        // Enemy component.
        if(collision.CompareTag("Enemy")){

            Enemy enemy = collision.GetComponent<Enemy>();

            DoDamage(enemy);
            
        }
        else if(collision.CompareTag("SpecialEvent")){

            StageBreakableEvent stageEvent = collision.GetComponent<StageBreakableEvent>();
            stageEvent.Break();

        }

    }

    protected void TryToApplyStatus(Enemy enemy){

        if(statusEffects.Count > 0){

            for(int i = 0; i < statusEffects.Count; i++){

                bool shouldApply;
                // A value of exactly 1 or 0 skips the random roll; any value in between is
                // compared against a fresh roll for each effect.
                if(chancesToApplyStatus[i] == 1){ //always apply
                    shouldApply = true;
                }
                else if(chancesToApplyStatus[i] == 0){ //always hit normal, good for chararcter skills
                    shouldApply = false;
                }
                else{ //use normal odds
                    shouldApply = UnityEngine.Random.Range(0f,1f) < chancesToApplyStatus[i] ? true : false;
                }

                if(shouldApply){
                    enemy.ApplyStatusEffect(statusEffects[i]);
                }
                
            }

        }

    }

    protected void TryToApplyStatusAfterDamage(Enemy enemy){

        // Skips the after-damage pass when no enemy was found.
        if(enemy == null){
            return;
        }

        if(afterDamageStatusEffects.Count > 0){

            for(int i = 0; i < afterDamageStatusEffects.Count; i++){

                bool shouldApply;
                if(chancesToApplyStatusAfterDamage[i] == 1){ //always apply
                    shouldApply = true;
                }
                else if(chancesToApplyStatusAfterDamage[i] == 0){ //always hit normal, good for chararcter skills
                    shouldApply = false;
                }
                else{ //use normal odds
                    shouldApply = UnityEngine.Random.Range(0f,1f) < chancesToApplyStatusAfterDamage[i] ? true : false;
                }

                if(shouldApply){
                    enemy.ApplyStatusEffect(afterDamageStatusEffects[i]);
                }
                
            }

        }

    }

}
