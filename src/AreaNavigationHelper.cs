/*
 * Neighbour links per direction; when a link is set, manager navigation follows it instead of list
 * order.
 */
using UnityEngine;

public class AreaNavigationHelper : MonoBehaviour
{
    public AreaSelectionIndicator areaToTheLeft;
    public AreaSelectionIndicator areaToTheRight;
    public AreaSelectionIndicator areaAbove;
    public AreaSelectionIndicator areaBelow;
}
