using UnityEngine;

/// <summary>
/// Chef ingredient marker. It does nothing itself: EnemyStatusEffectManager reads its name to
/// tell when an enemy is prepared (Chopped, Candied and Frosted).
/// </summary>
[CreateAssetMenu(fileName = "FrostedDebuff", menuName = "Game/StatusEffect/FrostedDebuff")]
public class FrostedDebuff : StatusEffect
{
    /// <summary>
    /// Other code finds this effect by the name "Frosted". The asset's value replaces this default.
    /// </summary>
    public FrostedDebuff()
    {
        effectName = "Frosted";
    }
}
