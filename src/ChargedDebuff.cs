using UnityEngine;

/// <summary>
/// Electric damage over time: damage every damageInterval while the effect lasts. The Alchemist
/// adds it when Poison and Stun meet. Its numbers come from the asset.
/// </summary>
[CreateAssetMenu(fileName = "ChargedDebuff", menuName = "Game/StatusEffect/ChargedDebuff")]
public class ChargedDebuff : StatusEffect
{
    public int damage;
    public float damageInterval = 1f;
    private float damageElapsedTime;

    /// <summary>
    /// Other code finds this effect by the name "Charged". The asset's value replaces this default.
    /// </summary>
    public ChargedDebuff()
    {
        effectName = "Charged";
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
