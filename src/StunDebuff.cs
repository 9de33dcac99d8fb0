/*
 * Stun for either a Character or an Enemy. Applying it spawns a stun visual parented to the
 * target, calls the target's stun method and freezes its Animator; enemies also get a kinematic
 * Rigidbody2D. RemoveEffect undoes whichever of these applied, checking each target field for
 * null, and destroys the visual.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "StunDebuff", menuName = "Game/StatusEffect/StunDebuff")]
public class StunDebuff : StatusEffect
{
    public GameObject stunEffectPrefab;
    private GameObject stunEffect;

    public override void ApplyEffect(Character _target)
    {
        base.ApplyEffect(_target);
        stunEffect = Instantiate(
            stunEffectPrefab,
            character.transform.position,
            Quaternion.identity
        );
        // Parenting the visual to the target makes it follow the target.
        stunEffect.transform.parent = character.transform;
        character.StunCharacter();

        character.GetComponent<Animator>().speed = 0.0f;
    }

    public override void ApplyEffect(Enemy _target)
    {
        base.ApplyEffect(_target);
        stunEffect = Instantiate(
            stunEffectPrefab,
            target.transform.position,
            Quaternion.identity
        );
        stunEffect.transform.parent = target.transform;
        target.StunEnemy();
        target.GetComponent<Animator>().speed = 0.0f;

        // A kinematic body is not moved by physics forces, so the enemy stays in place while
        // stunned.
        target.GetComponent<Rigidbody2D>().isKinematic = true;
    }

    public override void RemoveEffect()
    {
        base.RemoveEffect();

        if (character != null)
        {
            character.RemoveStun();
            character.GetComponent<Animator>().speed = 1.0f;
        }
        if (target != null)
        {
            target.RemoveStun();
            target.GetComponent<Animator>().speed = 1.0f;
            target.GetComponent<Rigidbody2D>().isKinematic = false;
        }

        Destroy(stunEffect);
    }

    /// <summary>
    /// The empty override means reapplying a stun neither extends nor restarts its timer.
    /// </summary>
    public override void RefreshStatusEffect(StatusEffect newStatusEffect) { }
}
