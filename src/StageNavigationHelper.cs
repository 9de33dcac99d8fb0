/*
 * Holds the neighbouring stage indicators to the left, right, above and below one stage.
 */
using UnityEngine;

public class StageNavigationHelper : MonoBehaviour {
    public StageSelectionIndicator stageToTheLeft;
    public StageSelectionIndicator stageToTheRight;
    public StageSelectionIndicator stageAbove;
    public StageSelectionIndicator stageBelow;
}
