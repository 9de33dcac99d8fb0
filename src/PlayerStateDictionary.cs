/*
 * Concrete serializable map from string keys to string-to-bool sub-dictionaries, with a
 * pass-through deserialization constructor.
 */
using System.Runtime.Serialization;

[System.Serializable]
public class PlayerStateDictionary : SerializableDictionary<string, SerializableDictionary<string, bool>>
{
    public PlayerStateDictionary() { }
    public PlayerStateDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }

}
