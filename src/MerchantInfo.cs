/*
 * Asset pairing a merchant type with its encounter chance.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewMerchant", menuName = "Village/New Merchant Info")]
public class MerchantInfo : ScriptableObject
{
    public MerchantType merchantType;
    public float encounterChance;
}
