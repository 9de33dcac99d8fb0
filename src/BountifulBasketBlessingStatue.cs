/*
 * Asks the field event manager to raise the spawn chance of Healing field events by the configured
 * amount.
 */
using UnityEngine;

public class BountifulBasketBlessingStatue : BlessingStatue
{
    public float healingFieldMaterialSpawnChanceIncrease;

    public override void ApplyBlessingToFieldMaterials(FieldEventManager fieldMaterialManager)
    {
        fieldMaterialManager.IncreaseSpecificFieldMaterialsSpawnChance(FieldEventType.Healing, healingFieldMaterialSpawnChanceIncrease);
    }
}
