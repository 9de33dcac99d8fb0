/*
 * Concrete serializable int-to-int map, with an empty default constructor and a pass-through
 * deserialization constructor.
 */
using System.Runtime.Serialization;

[System.Serializable]
public class PlayerAreaStateDictionary : SerializableDictionary<int, int>
{
    public PlayerAreaStateDictionary() { }
    public PlayerAreaStateDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
