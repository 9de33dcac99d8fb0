/*
 * Concrete serializable int-to-int map; the (info, context) constructor only hands its arguments
 * to the base.
 */
using System.Runtime.Serialization;

[System.Serializable]
public class PlayerMaterialStateDictionary : SerializableDictionary<int, int>
{
    public PlayerMaterialStateDictionary() { }
    public PlayerMaterialStateDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
