/*
 * Heals its character by one point, once, when the elapsed time passes effectDuration, then marks
 * itself finished. Removal and refresh do nothing, and without hasDuration it never heals.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "HealingBalmBuff", menuName = "Player/StatusEffect/HealingBalmBuff")]
public class HealingBalmBuff : StatusEffect
{
    public override void ApplyEffect(Character _target)
    {
        base.ApplyEffect(_target);
    }

    public override void ProcessEffectTime()
    {
        if (hasDuration)
        {
            effectElapsedTime += Time.deltaTime;

            if (effectElapsedTime > effectDuration)
            {
                character.HealCharacter(1);
                hasFinished = true;
            }
        }
    }

    public override void RemoveEffect()
    {
    }

    public override void RefreshStatusEffect(StatusEffect newStatusEffect)
    {
    }
}
