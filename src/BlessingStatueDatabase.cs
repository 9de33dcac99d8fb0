/*
 * Asset holding every blessing statue definition in one serialized list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class BlessingStatueDatabase : ScriptableObject
{
    public List<BlessingStatue> blessingStatues = new List<BlessingStatue>();
}
