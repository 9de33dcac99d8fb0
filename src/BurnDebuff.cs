using UnityEngine;

/// <summary>
/// Fire damage over time: damage every damageInterval while the effect lasts.
/// </summary>
[CreateAssetMenu(fileName = "BurnDebuff", menuName = "Game/StatusEffect/BurnDebuff")]
public class BurnDebuff : StatusEffect
{
    public int damage;
    public float damageInterval = 1f;
    private float damageElapsedTime;

    /// <summary>
    /// Other code finds this effect by the name "Burn". The asset's value replaces this default.
    /// </summary>
    public BurnDebuff()
    {
        effectName = "Burn";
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
