using UnityEngine;

/// <summary>
/// Status effect that adds a fixed critical chance to the blacksmith while active and removes the
/// same amount when it ends. Refreshing it changes nothing.
/// </summary>
public class SharpnessBuff : StatusEffect
{
    public int currentSharpnessLevel;


    protected int hitsLeft;
    protected int maxHits;
    protected float currentCritBonus;
 
    public override void ApplyEffect(Character _target)
    {
        character = _target;
        Blacksmith blacksmith = character as Blacksmith;
        

        // The bonus is stored so removal subtracts exactly what was added.
        currentCritBonus = 0.05f;
        blacksmith.IncreaseStatus(StatName.CriticalChance, currentCritBonus, true);
        
        
    }

    public override void RemoveEffect()
    {
        (character as Blacksmith).DecreaseStatus(StatName.CriticalChance, currentCritBonus);
    }

    public override void RefreshStatusEffect(StatusEffect newStatusEffect)
    {
    }
}
