/*
 * Enemy debuff that adds effectStrength, 0.1 by default, to the enemy's chance of taking critical
 * hits, and attaches a visual that follows the enemy. RemoveEffect subtracts the same amount and
 * destroys the visual.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "WeakDebuff", menuName = "Game/StatusEffect/WeakDebuff")]
public class WeakDebuff : StatusEffect
{
    public GameObject weakEffectPrefab;
    public float effectStrength = 0.1f;
    private GameObject weakEffect;

    public override void ApplyEffect(Enemy _target)
    {
        base.ApplyEffect(_target);
        weakEffect = Instantiate(
            weakEffectPrefab,
            target.transform.position,
            Quaternion.identity
        );
        weakEffect.transform.parent = target.transform;
        target.IncreaseExtraChanceToReceiveCritical(effectStrength);
    }

    public override void RemoveEffect()
    {
        base.RemoveEffect();
        target.DecreaseExtraChanceToReceiveCritical(effectStrength);
        Destroy(weakEffect);
    }
}
