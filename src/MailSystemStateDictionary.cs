/*
 * Concrete serializable map from string keys to int-to-bool sub-dictionaries, with a pass-through
 * deserialization constructor.
 */
using System.Runtime.Serialization;

[System.Serializable]
public class MailSystemStateDictionary : SerializableDictionary<string, SerializableDictionary<int, bool>>
{
    public MailSystemStateDictionary() { }
    public MailSystemStateDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
