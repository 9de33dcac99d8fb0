/*
 * Holds only inspector data: a progress type and a save threshold name.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestoreSaveCategoryManager : MonoBehaviour
{
    public ProgressType progressType;
    public string saveThresholdName;
}
