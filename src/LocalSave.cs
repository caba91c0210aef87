/*
 * Wraps PlayerPrefs, turning any key into a string with ToString. Each setter saves to disk at
 * once, and bools are stored as ints.
 */
using UnityEngine;

public static class LocalSave
{
    public static int GetInt(object key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key.ToString(), defaultValue);
    }

    public static void SetInt(object key, int value)
    {
        PlayerPrefs.SetInt(key.ToString(), value);
        PlayerPrefs.Save();
    }

    public static string GetString(object key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key.ToString(), defaultValue);
    }

    public static void SetString(object key, string value)
    {
        PlayerPrefs.SetString(key.ToString(), value);
        PlayerPrefs.Save();
    }

    public static bool GetBool(object key, bool defaultValue = false)
    {
        // The default becomes 1 or 0, so a missing key gives defaultValue back; any stored value
        // other than 1, such as 2, reads as false.
        return GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(object key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }

    public static bool HasKey(object key)
    {
        return PlayerPrefs.HasKey(key.ToString());
    }
}
