/*
 * Binds a stage name to the two texts that show its global win counts.
 */
using TMPro;
using UnityEngine;

public class StageStatInfo : MonoBehaviour
{
    public string stageName;
    public TextMeshProUGUI uniqueWinsText;
    public TextMeshProUGUI totalWinsText;
}
