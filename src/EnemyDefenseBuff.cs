/*
 * Status effect that lowers its target's damage-taken bonus by defenseBonus and attaches a shield
 * effect that follows the target. RemoveEffect adds the bonus back and destroys the shield.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyDefenseBuff", menuName = "Enemy/StatusEffect/EnemyDefenseBuff")]
public class EnemyDefenseBuff : StatusEffect
{
    public GameObject shieldBuffEffectPrefab;
    GameObject shieldBuffEffect;
    public float defenseBonus;

    public override void ApplyEffect(Enemy _target)
    {
        target = _target;

        // With defenseBonus 0.3 and no other bonus, a 10 damage hit becomes 10 + round(-3) = 7.
        target.DecreaseDamageReceivedBonus(defenseBonus);

        shieldBuffEffect = Instantiate(shieldBuffEffectPrefab, target.transform.position, Quaternion.identity);
        shieldBuffEffect.transform.parent = target.transform;
    }

    public override void RemoveEffect()
    {
        target.IncreaseDamageReceivedBonus(defenseBonus);

        Destroy(shieldBuffEffect);
    }
}
