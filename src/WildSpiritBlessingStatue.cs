/*
 * Asks the field event manager to raise the spawn chance of Aggresive field events by the
 * configured amount.
 */
using UnityEngine;

public class WildSpiritBlessingStatue : BlessingStatue
{
    public float agressiveFieldMaterialSpawnChanceIncrease;

    public override void ApplyBlessingToFieldMaterials(FieldEventManager fieldMaterialManager)
    {
        fieldMaterialManager.IncreaseSpecificFieldMaterialsSpawnChance(FieldEventType.Aggresive, agressiveFieldMaterialSpawnChanceIncrease);
    }
}
