using UnityEngine;

/// <summary>
/// Chef ingredient marker. It does nothing itself: EnemyStatusEffectManager reads its name to
/// tell when an enemy is prepared (Chopped with Spiced and Roasted, or with Candied and Frosted).
/// </summary>
[CreateAssetMenu(fileName = "ChoppedDebuff", menuName = "Game/StatusEffect/ChoppedDebuff")]
public class ChoppedDebuff : StatusEffect
{
    /// <summary>
    /// Other code finds this effect by the name "Chopped". The asset's value replaces this default.
    /// </summary>
    public ChoppedDebuff()
    {
        effectName = "Chopped";
    }
}
