/*
 * A status effect that attaches a blind visual to the affected character or enemy. Enemies are
 * also disarmed until the effect is removed, and refreshing the effect restarts its timer.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BlindDebuff", menuName = "Game/StatusEffect/BlindDebuff")]
public class BlindDebuff : StatusEffect
{
    public GameObject blindEffectPrefab;
    private GameObject blindEffect;

    public override void ApplyEffect(Character _target)
    {
        base.ApplyEffect(_target);

        blindEffect = Instantiate(blindEffectPrefab, character.transform.position, Quaternion.identity);
        blindEffect.transform.parent = character.transform;
    }

    public override void ApplyEffect(Enemy _target)
    {
        base.ApplyEffect(_target);

        blindEffect = Instantiate(blindEffectPrefab, target.transform.position, Quaternion.identity);
        blindEffect.transform.parent = target.transform;
        // Only enemies are disarmed; RemoveEffect undoes this through the same target field.
        target.DisarmEnemy();
    }

    public override void RemoveEffect()
    {
        base.RemoveEffect();

        if(target != null)
        {
            target.RemoveDisarmStatus();
        }

        Destroy(blindEffect);
    }

    public override void RefreshStatusEffect(StatusEffect newStatusEffect)
    {
        base.RefreshStatusEffect(newStatusEffect);

        // Restarts the elapsed time so a reapplied blind lasts its full duration again.
        effectElapsedTime = 0f;
    }
}
