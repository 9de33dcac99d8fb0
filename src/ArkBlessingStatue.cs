/*
 * Runs the base stage-buff adjustment first and then adds a flat bonus to the chance of the Field
 * buff. Only the first Field entry is raised: for example, with entries Gold 0.3 and Field 0.2 and
 * a bonus of 0.1, Field becomes 0.3.
 */
using UnityEngine;

public class ArkBlessingStatue : BlessingStatue
{
    public float fieldMatBuffChanceIncrease;

    public override void ApplyBlessingToSpecificStageBuffChances(System.Collections.Generic.List<StageBuffInfo> stageBuffInfo)
    {
        base.ApplyBlessingToSpecificStageBuffChances(stageBuffInfo);

        for (int i = 0; i < stageBuffInfo.Count; i++)
        {
            if(stageBuffInfo[i].buffType == StageBuff.Field)
            {
                stageBuffInfo[i].buffChance += fieldMatBuffChanceIncrease;
                break;
            }
        }
    }
}
