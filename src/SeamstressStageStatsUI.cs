/*
 * Extends the shared stage statistics panel with labels for ground needles, dodge skill damage,
 * lightning bolts, dodges and threads cut.
 */
using TMPro;
public class SeamstressStageStatsUI : StageStatsUI
{
    public TextMeshProUGUI groundNeedlesAmount;
    public TextMeshProUGUI dodgeSkillDamageText;
    public TextMeshProUGUI lightningBoltsAmount;
    public TextMeshProUGUI timesDodged;
    public TextMeshProUGUI threadsCutAmount;
}
