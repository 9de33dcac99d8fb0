/*
 * Serializable spawn entry pairing an enemy prefab with an amount.
 */
using UnityEngine;

[System.Serializable]
public struct SpawnInfo
{
    public GameObject enemyPrefab;
    public int amount;
}
