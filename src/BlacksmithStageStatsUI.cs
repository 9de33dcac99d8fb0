/*
 * Extends the shared stage statistics panel with labels for forging counts by weapon type, broken
 * weapons, highest upgrade level and elemental reactions.
 */
using TMPro;
public class BlacksmithStageStatsUI : StageStatsUI
{
    public TextMeshProUGUI weaponsForged;
    public TextMeshProUGUI weaponsBroken;
    public TextMeshProUGUI axesForged;
    public TextMeshProUGUI spearsForged;
    public TextMeshProUGUI claymoresForged;
    public TextMeshProUGUI highestUpgradeLevel;
    public TextMeshProUGUI elementalReactionsAmount;
}
