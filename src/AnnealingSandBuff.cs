/*
 * Passes its annealingBonus to the Blacksmith target on apply and on refresh, and removes
 * annealing when the effect ends. The target must be a Blacksmith.
 */
using UnityEngine;

public class AnnealingSandBuff : StatusEffect
{
    public float annealingBonus;
    public override void ApplyEffect(Character _target)
    {
        character = _target;
        (character as Blacksmith).ApplyAnnealing(annealingBonus);
    }

    public override void RemoveEffect()
    {
        (character as Blacksmith).RemoveAnnealing();
    }

    public override void RefreshStatusEffect(StatusEffect newStatusEffect)
    {
        base.RefreshStatusEffect(newStatusEffect);
        (character as Blacksmith).ApplyAnnealing(annealingBonus);
    }
}
