/*
 * Base ScriptableObject for status effects. ApplyEffect stores either an Enemy or a Character for
 * subclasses to act on. Each call to ProcessEffectTime adds Time.deltaTime, and sets hasFinished
 * once the elapsed time passes effectDuration. RefreshStatusEffect handles a repeat application of
 * the effect.
 */
using UnityEngine;

public class StatusEffect : ScriptableObject
{
    public bool hasDuration;
    public float effectDuration;
    public GameObject effectUiprefab;
    public string effectName;
    public StatusEffectType effectType;
    protected Enemy target;
    protected Character character;
    protected bool hasFinished = false;
    protected float effectElapsedTime = 0.0f;

    public virtual void ApplyEffect(Enemy _target)
    {
        target = _target;
    }

    public virtual void ApplyEffect(Character _target)
    {
        character = _target;
    }

    public virtual void RemoveEffect() { }

    public virtual void ProcessEffectTime()
    {
        // Effects without a duration never finish here; hasFinished stays false unless a subclass
        // sets it.
        if (hasDuration)
        {
            effectElapsedTime += Time.deltaTime;

            if (effectElapsedTime > effectDuration)
            {
                hasFinished = true;
            }
        }
    }

    public bool HasEffectFinished()
    {
        return hasFinished;
    }

    public virtual void ReactToEnemyDeath() { }

    /// <summary>
    /// Keeps the longer of the two durations and restarts the timer. With a duration of 5, a new 3
    /// keeps 5 and a new 8 sets 8; in both cases elapsed time goes back to 0.
    /// </summary>
    public virtual void RefreshStatusEffect(StatusEffect newStatusEffect)
    {
        if (hasDuration)
        {
            if (effectDuration < newStatusEffect.effectDuration)
                effectDuration = newStatusEffect.effectDuration;

            effectElapsedTime = 0.0f;
        }
    }
}
