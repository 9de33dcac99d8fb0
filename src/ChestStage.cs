/*
 * A chest stage: clicking it while Revealed hands the stage to the stage selection manager to open
 * the chest. The empty buff override means no stage buff is ever applied.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ChestStage : StageSelectionIndicator, IPointerClickHandler
{
    [Header("Stage Properties")]
    public int chestGoldAmount;
    public List<CollectedMaterialInfo> chestMaterials = new List<CollectedMaterialInfo>();

    public override void OnPointerClick(PointerEventData eventData)
    {
        if(state == StageState.Revealed)
        {
            stageSelectionManager.OpenChestStage(this);
        }
    }

    public override void CheckForStageBuff(float stageBuffChance, List<StageBuffInfo> stageBuffSpawnChances)
    {
    }
}
