using UnityEngine;

/// <summary>
/// Poison damage over time: every damageInterval the enemy loses healthPercentageDamage of its max
/// health, rounded up. EnemyStatusEffectManager cuts the percentage to a tenth on bosses.
/// </summary>
[CreateAssetMenu(fileName = "PoisonDebuff", menuName = "Game/StatusEffect/PoisonDebuff")]
public class PoisonDebuff : StatusEffect
{
    public float healthPercentageDamage;
    public float damageInterval = 1f;
    private float damageElapsedTime;

    /// <summary>
    /// Other code finds this effect by the name "Poison". The asset's value replaces this default.
    /// </summary>
    public PoisonDebuff()
    {
        effectName = "Poison";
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
                    // 0.1 of 250 max health is 25 a tick; any positive percentage deals at least 1.
                    int damage = Mathf.CeilToInt(target.GetEnemyMaxHealth() * healthPercentageDamage);

                    // No hit effect, so the tick leaves the hit-cleared effects (Bleeding,
                    // ReelerangMark, Sleep) on and adds no knockback.
                    target.DoDamageToEnemy(damage, 0f, target.transform.position, false, null, false);
                }
            }
        }
    }
}
