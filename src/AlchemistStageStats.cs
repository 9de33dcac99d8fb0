/*
 * Adds four alchemist-specific counter labels to the shared stage statistics panel.
 */
using TMPro;
public class AlchemistStageStats : StageStatsUI
{
    public TextMeshProUGUI reactionsCaused;
    public TextMeshProUGUI forbiddenExperimentsPerformed;
    public TextMeshProUGUI successfulConcoctions;
    public TextMeshProUGUI failedConcoctions;
}
