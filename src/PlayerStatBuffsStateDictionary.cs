/*
 * Concrete serializable int-to-float map, with an empty default constructor and a pass-through
 * deserialization constructor.
 */
using System.Runtime.Serialization;

[System.Serializable]
public class PlayerStatBuffsStateDictionary : SerializableDictionary<int, float>
{
    public PlayerStatBuffsStateDictionary() { }
    public PlayerStatBuffsStateDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }

}
