// Stand-in for Unity's Localization package (not the real package): LocalizedString, TableReference, TableEntryReference.
// No string tables ship with the scripts, so an entry's text is its key.
namespace UnityEngine.Localization
{
    /// <summary>Names a string table (by its collection name).</summary>
    [System.Serializable]
    public struct TableReference
    {
        public string TableCollectionName { get; set; }

        public static implicit operator TableReference(string tableCollectionName)
        {
            return new TableReference { TableCollectionName = tableCollectionName };
        }

        public override string ToString() => TableCollectionName;
    }

    /// <summary>Names an entry of a string table (by its key).</summary>
    [System.Serializable]
    public struct TableEntryReference
    {
        public string Key { get; set; }

        public static implicit operator TableEntryReference(string key)
        {
            return new TableEntryReference { Key = key };
        }

        public override string ToString() => Key;
    }

    /// <summary>A table and an entry of it; its localized text is the entry's key.</summary>
    [System.Serializable]
    public class LocalizedString
    {
        public TableReference TableReference { get; set; }
        public TableEntryReference TableEntryReference { get; set; }

        public LocalizedString() { }

        public LocalizedString(TableReference tableReference, TableEntryReference entryReference)
        {
            TableReference = tableReference;
            TableEntryReference = entryReference;
        }

        public string GetLocalizedString()
        {
            return TableEntryReference.Key ?? string.Empty;
        }
    }
}
