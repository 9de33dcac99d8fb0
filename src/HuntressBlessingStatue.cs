/*
 * Asks the field event manager to lower the spawn chance of Aggresive field events by the
 * configured amount.
 */
using UnityEngine;

public class HuntressBlessingStatue : BlessingStatue
{
    public float agressiveFieldMaterialSpawnChanceDecrease;

    public override void ApplyBlessingToFieldMaterials(FieldEventManager fieldMaterialManager)
    {
        fieldMaterialManager.DecreaseSpecificFieldMaterialsSpawnChance(FieldEventType.Aggresive, agressiveFieldMaterialSpawnChanceDecrease);
    }
}
