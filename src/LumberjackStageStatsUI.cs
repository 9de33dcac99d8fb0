/*
 * Extends the shared stage statistics panel with tree-cutting and lumber counters, both overall
 * and by hatchet.
 */
using TMPro;
public class LumberjackStageStatsUI : StageStatsUI
{
    

    public TextMeshProUGUI treesCut;
    public TextMeshProUGUI lumberCollected;
    public TextMeshProUGUI treesCutByHatchet;
    public TextMeshProUGUI lumberCollectedByHatchet;
}
