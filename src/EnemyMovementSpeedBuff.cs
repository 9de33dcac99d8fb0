/*
 * Status effect that raises its target's speed by effectStrength times the base speed and attaches
 * a visual effect that follows the target. RemoveEffect reverses both.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyMovementSpeedBuff", menuName = "Enemy/StatusEffect/EnemyMovementSpeedBuff")]
public class EnemyMovementSpeedBuff : StatusEffect
{
    public GameObject movementBuffEffectPrefab;
    GameObject movementBuffEffect;

    public float effectStrength;

    public override void ApplyEffect(Enemy _target)
    {
        target = _target;

        target.IncreaseStatus(StatName.MovementSpeed, effectStrength);

        movementBuffEffect = Instantiate(movementBuffEffectPrefab, target.transform.position, Quaternion.identity);
        movementBuffEffect.transform.parent = target.transform;

        // If the new speed exceeds 7, the buff removes itself by name through the enemy, which
        // runs RemoveEffect and undoes the increase. Base 5 with strength 0.5 gives 7.5 and is
        // undone; base 4 gives 6 and stays.
        if(target.GetEnemyMovingSpeed() > 7f)
        {
            target.RemoveStatusEffect(effectName);
        }
    }

    public override void RemoveEffect()
    {
        target.DecreaseStatus(StatName.MovementSpeed, effectStrength);

        Destroy(movementBuffEffect);
    }
}
