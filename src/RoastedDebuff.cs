using UnityEngine;

/// <summary>
/// Chef ingredient marker. It does nothing itself: EnemyStatusEffectManager reads its name to
/// tell when an enemy is prepared (Chopped, Spiced and Roasted).
/// </summary>
[CreateAssetMenu(fileName = "RoastedDebuff", menuName = "Game/StatusEffect/RoastedDebuff")]
public class RoastedDebuff : StatusEffect
{
    /// <summary>
    /// Other code finds this effect by the name "Roasted". The asset's value replaces this default.
    /// </summary>
    public RoastedDebuff()
    {
        effectName = "Roasted";
    }
}
