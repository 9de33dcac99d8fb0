/*
 * Runs the base stage-buff adjustment first and then adds a flat bonus to the Gold buff's chance.
 * The loop stops at the first Gold entry, so a duplicate Gold entry later in the list keeps its
 * chance.
 */
using UnityEngine;

public class CoinLoverBlessingStatue : BlessingStatue
{
    public float goldBuffChanceIncrease;

    public override void ApplyBlessingToSpecificStageBuffChances(System.Collections.Generic.List<StageBuffInfo> stageBuffInfo)
    {
        base.ApplyBlessingToSpecificStageBuffChances(stageBuffInfo);

        for (int i = 0; i < stageBuffInfo.Count; i++)
        {
            if (stageBuffInfo[i].buffType == StageBuff.Gold)
            {
                stageBuffInfo[i].buffChance += goldBuffChanceIncrease;
                break;
            }
        }
    }
}
