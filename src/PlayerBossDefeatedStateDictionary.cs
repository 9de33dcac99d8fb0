/*
 * Concrete serializable map from int keys to int-to-bool sub-dictionaries, with a pass-through
 * deserialization constructor.
 */
using System.Runtime.Serialization;

[System.Serializable]
public class PlayerBossDefeatedStateDictionary : SerializableDictionary<int, SerializableDictionary<int, bool>>
{
    public PlayerBossDefeatedStateDictionary() { }
    public PlayerBossDefeatedStateDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
