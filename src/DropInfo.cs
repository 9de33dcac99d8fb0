/*
 * Serializable drop entry pairing a prefab with an amount and a drop chance.
 */
using UnityEngine;

[System.Serializable]
public struct DropInfo
{
    public GameObject dropPrefab;
    public int amount;
    public float dropChance;
}
