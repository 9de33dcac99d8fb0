/*
 * Concrete serializable map from int keys to int-to-int sub-dictionaries, with a pass-through
 * deserialization constructor.
 */
using System.Runtime.Serialization;

[System.Serializable]
public class PlayerStageStateDictionary : SerializableDictionary<int, SerializableDictionary<int, int>>
{
    public PlayerStageStateDictionary() { }
    public PlayerStageStateDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
