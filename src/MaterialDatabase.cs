/*
 * Asset that lists the material definitions available to the game.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MaterialDatabase", menuName = "Materials/Database", order = 1)]
public class MaterialDatabase : ScriptableObject
{
    public List<MaterialInfo> materials = new List<MaterialInfo>();
}
