using UnityEngine;

/// <summary>
/// Freezes an enemy in place: it cannot move and its animation stops until the effect ends.
/// </summary>
[CreateAssetMenu(fileName = "FreezeDebuff", menuName = "Game/StatusEffect/FreezeDebuff")]
public class FreezeDebuff : StatusEffect
{
    /// <summary>
    /// Other code finds this effect by the name "Freeze" (immobilization immunity, the boss limit).
    /// The asset's value replaces this default.
    /// </summary>
    public FreezeDebuff()
    {
        effectName = "Freeze";
    }

    public override void ApplyEffect(Enemy _target)
    {
        base.ApplyEffect(_target);
        target.ImmobilizeEnemy();
        // Stopped where it stands, as a stun does: without this a walking enemy would coast on.
        target.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        // Animator speed 0 holds the pose, as StunDebuff does.
        Animator animator = target.GetComponent<Animator>();
        if (animator != null)
        {
            animator.speed = 0.0f;
        }
    }

    public override void RemoveEffect()
    {
        base.RemoveEffect();

        // A Sleep still on the enemy keeps it immobilized, and a Stun keeps its pose frozen.
        if (!target.IsAffectedByStatusEffect("Sleep"))
        {
            target.RemoveImmobilization();
        }

        Animator animator = target.GetComponent<Animator>();
        if (animator != null && !target.IsAffectedByStatusEffect("Stun"))
        {
            animator.speed = 1.0f;
        }
    }
}
