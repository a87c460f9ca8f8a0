// Stand-in for the PlayerPrefsX helper: bools and arrays kept in PlayerPrefs under the same key (a bool
// as the int 1 or 0, an array as one JSON string).
using Newtonsoft.Json;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string name, bool defaultValue = false)
    {
        return PlayerPrefs.HasKey(name) ? PlayerPrefs.GetInt(name) == 1 : defaultValue;
    }

    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    static T[] GetArray<T>(string key)
    {
        try
        {
            return PlayerPrefs.HasKey(key) ? JsonConvert.DeserializeObject<T[]>(PlayerPrefs.GetString(key)) : null;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static void SetArray<T>(string key, T[] array)
    {
        PlayerPrefs.SetString(key, JsonConvert.SerializeObject(array));
    }

    /// <summary>With nothing saved: an array of defaultSize copies of defaultValue.</summary>
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        int[] array = GetArray<int>(key);
        if (array == null)
        {
            array = new int[defaultSize];
            for (int i = 0; i < defaultSize; i++)
                array[i] = defaultValue;
        }
        return array;
    }

    public static void SetIntArray(string key, int[] intArray) => SetArray(key, intArray);

    public static string[] GetStringArray(string key) => GetArray<string>(key) ?? new string[0];

    public static void SetStringArray(string key, string[] stringArray) => SetArray(key, stringArray);

    public static bool[] GetBoolArray(string key) => GetArray<bool>(key) ?? new bool[0];

    public static void SetBoolArray(string key, bool[] boolArray) => SetArray(key, boolArray);
}
