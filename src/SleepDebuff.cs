using UnityEngine;

/// <summary>
/// Puts an enemy to sleep: it neither moves nor attacks until the effect ends or the next hit with
/// a hit effect wakes it (EnemyStatusEffectManager.RemoveStatusEffectAfterDamage). Callers apply it
/// after the hit's damage, so the hit that puts it to sleep does not wake it.
/// </summary>
[CreateAssetMenu(fileName = "SleepDebuff", menuName = "Game/StatusEffect/SleepDebuff")]
public class SleepDebuff : StatusEffect
{
    /// <summary>
    /// Other code finds this effect by the name "Sleep" (immobilization immunity, the boss limit,
    /// the hit that clears it). The asset's value replaces this default.
    /// </summary>
    public SleepDebuff()
    {
        effectName = "Sleep";
    }

    public override void ApplyEffect(Enemy _target)
    {
        base.ApplyEffect(_target);
        target.ImmobilizeEnemy();
        target.DisarmEnemy();
        // Stopped where it stands, as a stun does: without this a walking enemy would coast on.
        target.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    public override void RemoveEffect()
    {
        base.RemoveEffect();

        // A Freeze still on the enemy keeps it immobilized, and a Blind keeps it disarmed.
        if (!target.IsAffectedByStatusEffect("Freeze"))
        {
            target.RemoveImmobilization();
        }
        if (!target.IsAffectedByStatusEffect("Blind"))
        {
            target.RemoveDisarmStatus();
        }
    }
}
