using UnityEngine;

/// <summary>
/// Reelerang mark. It does nothing itself: a returning ReelerangProjectile deals double damage to a
/// marked enemy, and the next hit with a hit effect clears the mark.
/// </summary>
[CreateAssetMenu(fileName = "ReelerangMarkDebuff", menuName = "Game/StatusEffect/ReelerangMarkDebuff")]
public class ReelerangMarkDebuff : StatusEffect
{
    /// <summary>
    /// Other code finds this effect by the name "ReelerangMark". The asset's value replaces this default.
    /// </summary>
    public ReelerangMarkDebuff()
    {
        effectName = "ReelerangMark";
    }
}
