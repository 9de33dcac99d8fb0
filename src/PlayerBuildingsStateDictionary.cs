/*
 * Concrete serializable int-to-int map, with an empty default constructor and a pass-through
 * deserialization constructor.
 */
using System.Runtime.Serialization;

[System.Serializable]
public class PlayerBuildingsStateDictionary : SerializableDictionary<int, int>
{
    public PlayerBuildingsStateDictionary() { }
    public PlayerBuildingsStateDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
