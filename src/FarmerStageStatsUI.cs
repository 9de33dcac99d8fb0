/*
 * Extends the shared stage statistics panel with labels for crops planted, harvested, golden
 * harvests, tilled-soil plantings and popcorn popped.
 */
using TMPro;
public class FarmerStageStatsUI : StageStatsUI
{
    public TextMeshProUGUI cropsPlantedAmount;
    public TextMeshProUGUI cropsHarvestedAmount;
    public TextMeshProUGUI goldenCropsHarvestedAmount;
    public TextMeshProUGUI cropsPlantedOnTilledSoilAmount;
    public TextMeshProUGUI popcornPoppedAmount;
}
