using UnityEngine;

public class TrapperBlessingStatue : BlessingStatue
{
    public override void ApplyBlessingToAgressiveFieldMaterialDrop(FieldEvent fieldEvent)
    {
        EnemyDropSystem enemyDropSys = fieldEvent.GetComponent<EnemyDropSystem>();

        //Copies the existing objects in order to double it.
        for (int i = 0, listCount = enemyDropSys.dropList.Count; i < listCount; i++)
        {
            enemyDropSys.dropList.Add(enemyDropSys.dropList[i]);
        }
    }
}
