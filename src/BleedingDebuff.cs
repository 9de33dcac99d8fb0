using UnityEngine;

/// <summary>
/// Bleeding damage over time: damage every damageInterval until the effect ends or the next hit
/// with a hit effect clears it (EnemyStatusEffectManager.RemoveStatusEffectAfterDamage). Callers
/// apply it after the hit's damage, and its numbers come from the asset.
/// </summary>
[CreateAssetMenu(fileName = "BleedingDebuff", menuName = "Game/StatusEffect/BleedingDebuff")]
public class BleedingDebuff : StatusEffect
{
    public int damage;
    public float damageInterval = 1f;
    private float damageElapsedTime;

    /// <summary>
    /// Other code finds this effect by the name "Bleeding". The asset's value replaces this default.
    /// </summary>
    public BleedingDebuff()
    {
        effectName = "Bleeding";
    }

    public override void ProcessEffectTime()
    {
        base.ProcessEffectTime();

        if (!hasFinished)
        {
            damageElapsedTime += Time.deltaTime;

            // Strict check with the leftover time dropped, as in StaticDebuff.
            if (damageElapsedTime > damageInterval)
            {
                damageElapsedTime = 0.0f;
                if (target != null)
                {
                    // No hit effect, so the tick leaves the hit-cleared effects (Bleeding,
                    // ReelerangMark, Sleep) on and adds no knockback.
                    target.DoDamageToEnemy(damage, 0f, target.transform.position, false, null, false);
                }
            }
        }
    }
}
