/*
 * Serializable string-to-int dictionary type; its SerializationInfo constructor forwards
 * serialized data to the base class when deserializing.
 */
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class WeavingSystemSkillPointStateDictionary : SerializableDictionary<string, int>
{
    public WeavingSystemSkillPointStateDictionary() 
    { 
    }

    public WeavingSystemSkillPointStateDictionary(SerializationInfo info, StreamingContext context) : base(info, context) 
    { 
    }
} 
