/*
 * A mimic stage looks like a chest but opens a mimic dialog on click. GoToStage then starts the
 * stage's scene through the stage manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MimicStage : ChestStage
{
    public override void OnPointerClick(PointerEventData eventData)
    {
        if(state == StageState.Revealed)
        {
            stageSelectionManager.OpenMimicStage(this);
        }
    }

    public void GoToStage()
    {
        stageSelectionManager.PerformAreaTransition(nextSceneName, true);
    }

    public override void CheckForStageBuff(float stageBuffChance, List<StageBuffInfo> stageBuffSpawnChances)
    {
    }
}
