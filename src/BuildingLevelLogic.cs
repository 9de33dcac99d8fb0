/*
 * Base asset pairing a building name with an overridable unlock-loading hook.
 */
using UnityEngine;

public class BuildingLevelLogic : ScriptableObject
{
    public BuildingNames buildingName;

    public virtual void LoadBuildingUnlocks()
    {
    }
}
