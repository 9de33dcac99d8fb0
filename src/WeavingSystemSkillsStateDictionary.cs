/*
 * Serializable dictionary from string keys to nested int-to-int dictionaries; the
 * SerializationInfo constructor passes data to the base for deserialization.
 */
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class WeavingSystemSkillsStateDictionary : SerializableDictionary<string, SerializableDictionary<int, int>>
{
    public WeavingSystemSkillsStateDictionary() 
    {
    }

    public WeavingSystemSkillsStateDictionary(SerializationInfo info, StreamingContext context) : base(info, context) 
    { 
    }
} 
