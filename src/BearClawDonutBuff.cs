using UnityEngine;

/// <summary>
/// The Bear Claw Donut's invincibility: while active the player takes no damage at all, through
/// Character.ToggleInvulnerability. BearClawDonut applies it at half health or lower and removes it
/// when a heal lifts health above half.
/// </summary>
[CreateAssetMenu(fileName = "BearClawDonutBuff", menuName = "Player/StatusEffect/BearClawDonutBuff")]
public class BearClawDonutBuff : StatusEffect
{
    /// <summary>
    /// BearClawDonut removes this effect by its effectName. The asset's value replaces this default.
    /// </summary>
    public BearClawDonutBuff()
    {
        effectName = "BearClawDonut";
    }

    public override void ApplyEffect(Character _target)
    {
        base.ApplyEffect(_target);
        character.ToggleInvulnerability(true);
    }

    public override void RemoveEffect()
    {
        base.RemoveEffect();
        character.ToggleInvulnerability(false);
    }
}
