using UnityEngine;

/// <summary>
/// One entry of a stage's drop table. A class, not a struct, so list entries change in place.
/// </summary>
[System.Serializable]
public class MaterialDropInfo
{
    public GameObject materialPrefab;
    public float dropChance;

    public void IncreaseDropChance(float amount)
    {
        dropChance += amount;
    }
}
