using UnityEngine;

/// <summary>
/// Gives the player a shield that takes the next hit. Character's damage methods remove this effect
/// by the name "Shield" when the shield blocks, which breaks the shield.
/// </summary>
[CreateAssetMenu(fileName = "ShieldBuff", menuName = "Player/StatusEffect/ShieldBuff")]
public class ShieldBuff : StatusEffect
{
    public GameObject shieldPrefab;

    /// <summary>
    /// Other code finds this effect by the name "Shield". The asset's value replaces this default.
    /// </summary>
    public ShieldBuff()
    {
        effectName = "Shield";
    }

    public override void ApplyEffect(Character _target)
    {
        base.ApplyEffect(_target);
        character.ActivateShield(shieldPrefab);
    }

    public override void RemoveEffect()
    {
        base.RemoveEffect();
        character.RemoveShield();
    }
}
