/*
 * Extends the shared stage statistics panel with counts of statues placed and carved, split by
 * wood and marble, plus idols placed and the gold and experience collected by those idols.
 */
using TMPro;
public class SculptorStageStatsUI : StageStatsUI
{
    public TextMeshProUGUI statuesPlaced;
    public TextMeshProUGUI woodStatuesPlaced;
    public TextMeshProUGUI marbleStatuesPlaced;
    public TextMeshProUGUI statuesCarved;
    public TextMeshProUGUI woodStatuesCarved;
    public TextMeshProUGUI marbleStatuesCarved;
    public TextMeshProUGUI idolsPlaced;
    public TextMeshProUGUI goldCollectedByCollectorsIdol;
    public TextMeshProUGUI expCollectedByCollectorsIdol;
}
