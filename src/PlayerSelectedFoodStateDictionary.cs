/*
 * Concrete serializable int-to-int map; the (info, context) constructor only hands its arguments
 * to the base.
 */
using System.Runtime.Serialization;

[System.Serializable]
public class PlayerSelectedFoodStateDictionary : SerializableDictionary<int, int>
{
    public PlayerSelectedFoodStateDictionary() { }
    public PlayerSelectedFoodStateDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
