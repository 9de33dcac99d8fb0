/*
 * Extends the shared stage statistics panel with labels for catches by fish size, trash, total
 * fish and treasure chests.
 */
using TMPro;
public class FishermanStageStatsUI : StageStatsUI
{
    public TextMeshProUGUI regularFishAmountText;
    public TextMeshProUGUI bigFishAmountText;
    public TextMeshProUGUI giantFishAmountText;
    public TextMeshProUGUI trashAmountText;
    public TextMeshProUGUI totalFishAmountText;
    public TextMeshProUGUI treasureChestAmountText;
}
