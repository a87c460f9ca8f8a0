using System;
using System.Collections.Generic;

/// <summary>
/// A dictionary the asset serializer can store, as an object of its pairs. Unity serializes only
/// concrete classes, so each key and value pair gets a non-generic subclass such as
/// SerializableDictionaryStringBool.
/// </summary>
[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
}
