/*
 * Pairs a spawn setup with a delay between spawns, stored as Unity-serializable data.
 */
using UnityEngine;

[System.Serializable]
public class WaveInfo
{
    public SpawnInfo spawnInfo;
    public float timeBetweenSpawns;
}
