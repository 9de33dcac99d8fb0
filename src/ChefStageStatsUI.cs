/*
 * Extends the shared stage statistics panel with labels counting enemies hit by each chef effect,
 * bistro stacks and enemies served.
 */
using TMPro;
public class ChefStageStatsUI : StageStatsUI
{
    public TextMeshProUGUI enemiesChopped;
    public TextMeshProUGUI enemiesSpiced;
    public TextMeshProUGUI enemiesRoasted;
    public TextMeshProUGUI enemiesCandied;
    public TextMeshProUGUI enemiesFrosted;
    public TextMeshProUGUI bistroStacks;
    public TextMeshProUGUI enemiesServed;
}
