/*
 * Grants the laboratory's discoveries for its saved level. Level 1 discovers a letter and a news
 * entry, and level 2 unlocks the elixir system along with a letter and elixirs 0 to 2.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LaboratoryLevelLogic", menuName = "Village/LaboratoryLevelLogic")]
public class LaboratoryLevelLogic : BuildingLevelLogic
{
    //Level 1 -> Discover Elixir concept 
    //Level 2 -> Unlock elixir system and discover the first elixirs

    public override void LoadBuildingUnlocks()
    {
        base.LoadBuildingUnlocks();
        int buildingLevel = SaveStateManager.instance.LoadBuildingLevel(buildingName);

        // No stats are saved. Levels above 2 fall to the default and do nothing, and every
        // discovery runs again on each call.
        for (int i = 1; i <= buildingLevel; i++)
        {
            switch (i)
            {
                case 1:
                    SaveStateManager.instance.DiscoverLetter(23);
                    SaveStateManager.instance.DiscoverNews(14);
                    continue;
                case 2:
                    SaveStateManager.instance.UnlockElixirSystem();
                    SaveStateManager.instance.DiscoverLetter(24);
                    SaveStateManager.instance.DiscoverElixir(0);
                    SaveStateManager.instance.DiscoverElixir(1);
                    SaveStateManager.instance.DiscoverElixir(2);
                    continue;
                default:
                    continue;
            }
        }
    }
}
