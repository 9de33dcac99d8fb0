/*
 * On each call, rolls a random value in [0, 1]. When the roll is below effectChange, it deals
 * damage equal to half the enemy's maximum health. For example, with effectChange 0.25, about one
 * call in four deals that damage.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CroakingInfluence", menuName = "BlessingSystem/CroakingInfluence")]
public class CroakingInfluence : BlessingStatue
{
    public float effectChange;

    public float healthReduction;

    public GameObject damageEffect;

    public override void ApplyBlessingToAgressiveFieldMaterialHealth(FieldEvent fieldEvent)
    {

        if (Random.Range(0.0f, 1.0f) < effectChange)
        {
            fieldEvent.DoDamageToEnemy(fieldEvent.GetEnemyMaxHealth() / 2, 0f, Vector2.zero,
            false, damageEffect, false);
        }
    }
}
