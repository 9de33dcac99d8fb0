using UnityEngine;

/// <summary>
/// Chef ingredient marker. It does nothing itself: EnemyStatusEffectManager reads its name to
/// tell when an enemy is prepared (Chopped, Candied and Frosted).
/// </summary>
[CreateAssetMenu(fileName = "CandiedDebuff", menuName = "Game/StatusEffect/CandiedDebuff")]
public class CandiedDebuff : StatusEffect
{
    /// <summary>
    /// Other code finds this effect by the name "Candied". The asset's value replaces this default.
    /// </summary>
    public CandiedDebuff()
    {
        effectName = "Candied";
    }
}
