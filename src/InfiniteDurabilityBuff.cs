using UnityEngine;

/// <summary>
/// Status effect that stops the blacksmith's weapon from losing durability, turning the flag on
/// when applied and off when removed.
/// </summary>
public class InfiniteDurabilityBuff : StatusEffect
{

    public override void ApplyEffect(Character _target)
    {
        // The target is stored so RemoveEffect switches off the same character.
        character = _target;
        (character as Blacksmith).ToggleInfiniteDurability(true);
    }   

    public override void RemoveEffect()
    {
        (character as Blacksmith).ToggleInfiniteDurability(false);
    }
}
