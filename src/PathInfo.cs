/*
 * Pairs a path with the stage it starts from, editable in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class PathInfo
{
    public PathManager path;
    public StageSelectionIndicator pathOrigin;
}
