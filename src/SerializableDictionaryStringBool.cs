/// <summary>
/// Gives the string-to-bool dictionary a concrete, non-generic type marked Serializable.
/// </summary>
[System.Serializable]
public class SerializableDictionaryStringBool : SerializableDictionary<string, bool>
{
    public SerializableDictionaryStringBool()
    {
    }
}
