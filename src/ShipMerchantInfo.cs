/*
 * Asset data that pairs a ship merchant type with its encounter chance.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewShipMerchant", menuName = "Village/New Ship Merchant Info")]
public class ShipMerchantInfo : ScriptableObject
{
    public ShipMerchantType merchantType;

    public float encounterChance;
}
