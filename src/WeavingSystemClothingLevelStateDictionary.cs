/*
 * Names a serializable string-to-int dictionary type; the SerializationInfo constructor hands data
 * to the base class during deserialization.
 */
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class WeavingSystemClothingLevelStateDictionary : SerializableDictionary<string, int>
{
    public WeavingSystemClothingLevelStateDictionary()
    {
    }

    public WeavingSystemClothingLevelStateDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
} 
