using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Values the client keeps between runs, on the engine's PlayerPrefs. Objects are stored as JSON
/// text.
/// </summary>
public static class WIKeyValuePersistance
{
    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// defaultValue when the key is not set or its text does not read as a T.
    /// </summary>
    public static T GetObject<T>(string key, T defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        try
        {
            return JsonConvert.DeserializeObject<T>(PlayerPrefs.GetString(key));
        }
        catch (JsonException ex)
        {
            WICore.GeneralWarning(string.Format("WIKeyValuePersistance: stored value of {0} is unreadable: {1}", key, ex.Message));
            return defaultValue;
        }
    }

    public static void SetObject<T>(string key, T value)
    {
        PlayerPrefs.SetString(key, JsonConvert.SerializeObject(value));
    }

    public static void Delete(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static void Clear()
    {
        PlayerPrefs.DeleteAll();
    }

    public static void SaveImmediate()
    {
        PlayerPrefs.Save();
    }
}
