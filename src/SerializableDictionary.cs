/*
 * Makes a Dictionary storable by Unity's serializer by mirroring its entries into two parallel
 * lists. Before serialization the lists are rebuilt from the current entries in enumeration order.
 * After deserialization the dictionary is cleared and refilled pair by pair from the lists. The
 * subclasses below fix the type arguments, including dictionaries nested two and three levels
 * deep, and pass both constructors through. Their SerializationInfo constructors let
 * BinaryFormatter rebuild them through Dictionary's own ISerializable path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
	/// <summary>
	/// Parallel with values: keys[i] pairs with values[i]. Between callbacks these lists can be
	/// stale; the dictionary itself is the live data.
	/// </summary>
	[SerializeField] List<TKey> keys = new List<TKey>();
	[SerializeField] List<TValue> values = new List<TValue>();

	public SerializableDictionary() : base() { }

	/// <summary>
	/// Needed by BinaryFormatter to rebuild a Dictionary subclass from its stored entries; it just
	/// forwards to Dictionary's constructor.
	/// </summary>
	public SerializableDictionary
	(
	   System.Runtime.Serialization.SerializationInfo info,
	   System.Runtime.Serialization.StreamingContext context
	) : base(info, context)
	{
	}


	/// <summary>
	/// Empties both lists before refilling them so entries removed since the last save do not
	/// linger.
	/// </summary>
	public void OnBeforeSerialize()
	{
		keys.Clear();
		values.Clear();

		foreach (KeyValuePair<TKey, TValue> pair in this)
		{
			keys.Add(pair.Key);
			values.Add(pair.Value);
		}
	}

	public void OnAfterDeserialize()
	{
		// Clears first so the refill cannot collide with whatever the base dictionary already
		// held; if the count check below throws, the dictionary is left empty.
		this.Clear();

		// A count mismatch means one element type did not round-trip, so pairs could not be
		// matched by index.
		if (keys.Count != values.Count)
			throw new System.Exception(string.Format("there are {0} keys and {1} values after deserialization. Make sure that both key and value types are serializable.", keys.Count, values.Count));

		// Add throws on a duplicate key, so the serialized keys list must hold distinct values.
		for (int i = 0; i < keys.Count; i++)
			this.Add(keys[i], values[i]);
	}
}
[System.Serializable]
public class SkillAutoSettingsStateDictionary : SerializableDictionary<int, bool>
{
	public SkillAutoSettingsStateDictionary() : base() { }

	public SkillAutoSettingsStateDictionary(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context
		) : base(info, context)
	{
	}
}
[Serializable]
public class SmithingSystemSkillsStateDictionary : SerializableDictionary<string, SerializableDictionary<int, int>>
{
	public SmithingSystemSkillsStateDictionary() : base() { }

	public SmithingSystemSkillsStateDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}
}
[Serializable]
public class SmithingSystemWeaponLevelStateDictionary : SerializableDictionary<string, int>
{
	public SmithingSystemWeaponLevelStateDictionary() : base() { }

	public SmithingSystemWeaponLevelStateDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}
}
[Serializable]
public class SmithingSystemSkillPointStateDictionary : SerializableDictionary<string, int>
{
	public SmithingSystemSkillPointStateDictionary() : base() { }

	public SmithingSystemSkillPointStateDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}
}
[Serializable]
public class StageCompleteCharacterStateDictionary : SerializableDictionary<int, SerializableDictionary<int, SerializableDictionary<int, int>>>
{
	public StageCompleteCharacterStateDictionary() : base() { }

	public StageCompleteCharacterStateDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}
}
[Serializable]
public class SkillAutoPerCharacterSettingsStateDictionary : SerializableDictionary<int, SerializableDictionary<int, bool>>
{
	public SkillAutoPerCharacterSettingsStateDictionary() : base() { }

	public SkillAutoPerCharacterSettingsStateDictionary(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context
		) : base(info, context)
	{
	}
}
