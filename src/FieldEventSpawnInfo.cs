/*
 * Serializable pairing of a field event prefab with its spawn chance.
 */
using UnityEngine;

[System.Serializable]
public struct FieldEventSpawnInfo
{
    public GameObject fieldEventPrefab;
    public float spawnChance;
}
