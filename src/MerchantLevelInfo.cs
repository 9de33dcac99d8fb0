/*
 * Serializable pair of encounter and sale chances for one merchant level.
 */
using UnityEngine;

[System.Serializable]
public class MerchantLevelInfo
{
    public float encounterChance;
    public float saleChance;
}
