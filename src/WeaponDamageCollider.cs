/*
 * Deals weapon hits to enemies entering its trigger and breaks special stage events, using the
 * same critical and status rules as skill hits but with no healing. Damage, knockback and crit
 * chance come through SetAttributes, and UpdateColliderDamage changes only the damage between
 * hits. AddStatusEffect fills two pairs of parallel lists, one for effects before damage and one
 * for effects after it, which OnTriggerEnter2D applies around the damage call.
 */
using System.Collections.Generic;
using UnityEngine;

/*
    This class is intended to be used only by the weapons. It will not apply heal.
*/

public class WeaponDamageCollider : MonoBehaviour
{

    public int damage;
    public float knockbackStrength;
    public float critChance;
    public GameObject weaponHitEffect;
    /// <summary>
    /// Passed to the enemy with every hit; it has no default, so it is 0 unless assigned.
    /// </summary>
    public int skillID;
    public List<StatusEffect> statusEffects = new List<StatusEffect>();
    /// <summary>
    /// Not serialized, so only AddStatusEffect fills it; index i holds the chance for
    /// statusEffects[i].
    /// </summary>
    protected List<float> chancesToApplyStatus = new List<float>();

    public List<StatusEffect> afterDamageStatusEffects = new List<StatusEffect>();
    protected List<float> chancesToApplyStatusAfterDamage = new List<float>();
    protected bool shouldHitEffectRotate;

    public void SetAttributes(int _damage, float knockback, float _critChance, GameObject _weaponHitEffect, bool _shouldHitEffectRotate){

        damage = _damage;
        knockbackStrength = knockback;
        critChance = _critChance;
        weaponHitEffect = _weaponHitEffect;
        shouldHitEffectRotate = _shouldHitEffectRotate;

    }

    /// <summary>
    /// Unlike the five-argument overload, this keeps the current weaponHitEffect and always turns
    /// hit effect rotation on.
    /// </summary>
    public void SetAttributes(int _damage, float knockback, float _critChance){

        damage = _damage;
        knockbackStrength = knockback;
        critChance = _critChance;
        shouldHitEffectRotate = true;

    }

    public void UpdateColliderDamage(int _damage){

        damage = _damage;

    }

    void OnTriggerEnter2D(Collider2D collision){

        if(collision.CompareTag("Enemy")){

            Enemy enemy = collision.GetComponent<Enemy>();

            bool critted;
            // A value of exactly 1 or 0 skips the roll and the enemy's extra critical chance;
            // otherwise critChance 0.25 with an extra 0.05 gives a critical on rolls below 0.3.
            if(critChance == 1){ //always hits critical, good for chararcter skills
                critted = true;
            }
            else if(critChance == 0){ //always hit normal, good for chararcter skills
                critted = false;
            }
            else{ //use normal odds
                float chanceToCritical = critChance + enemy.GetExtraChanceToReceiveCritical();
                critted = UnityEngine.Random.Range(0f,1f) < chanceToCritical ? true : false;
            }

            // Order is before-damage effects, then the damage, then after-damage effects.
            TryToApplyStatus(enemy);
            enemy.DoDamageToEnemy(damage, knockbackStrength, transform.position, critted, weaponHitEffect, shouldHitEffectRotate, skillID);
            TryToApplyStatusAfterDamage(enemy);
        }
        else if(collision.CompareTag("SpecialEvent")){

            StageBreakableEvent stageEvent = collision.GetComponent<StageBreakableEvent>();
            stageEvent.Break();

        }

    }

    public void AddStatusEffect(StatusEffect effect, float chanceToApply = 1f, bool isStatusAppliedAfterDamage = false){

        bool containsEffect = false;

        // Checks for duplicates by effectName across both lists; a repeat is ignored and keeps its
        // first chance.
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

            // After-damage effects go only into the second pair of lists, and the early return
            // keeps them out of the first pair.
            if(isStatusAppliedAfterDamage){
                afterDamageStatusEffects.Add(effect);
                chancesToApplyStatusAfterDamage.Add(chanceToApply);
                return;
            }

            statusEffects.Add(effect);
            chancesToApplyStatus.Add(chanceToApply);
        }

    }

    protected void TryToApplyStatus(Enemy enemy){

        if(statusEffects.Count > 0){

            for(int i = 0; i < statusEffects.Count; i++){

                bool shouldApply;
                // Exactly 1 always applies and 0 never does, without rolling; between them, a
                // chance of 0.4 applies on rolls below 0.4.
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

        // Skips the pass entirely when the collider had no Enemy component.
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
