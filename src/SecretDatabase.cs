/*
 * Asset holding the list of Secret assets, in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.Rendering;

public class SecretDatabase : ScriptableObject
{
    public List<Secret> secrets = new();
}
