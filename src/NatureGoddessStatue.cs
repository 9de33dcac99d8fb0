/*
 * Sets a collected material's healing amount to 2 with probability chanceToIncreaseHeal, tested
 * with a random roll in [0, 1].
 */
using UnityEngine;

public class NatureGoddessStatue : BlessingStatue
{
    public float chanceToIncreaseHeal;

    public override void ApplyBlessingToFieldMaterialHeal(MaterialCollectable material)
    {
        if(Random.Range(0.0f, 1.0f) < chanceToIncreaseHeal)
        {
            material.SetHealingAmount(2);
        }
    }
}
