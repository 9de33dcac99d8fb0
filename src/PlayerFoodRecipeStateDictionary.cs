/*
 * Concrete serializable int-to-bool map, with an empty default constructor and a pass-through
 * deserialization constructor.
 */
using System.Runtime.Serialization;

[System.Serializable]
public class PlayerFoodRecipeStateDictionary : SerializableDictionary<int, bool>
{
    public PlayerFoodRecipeStateDictionary() { }
    public PlayerFoodRecipeStateDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
