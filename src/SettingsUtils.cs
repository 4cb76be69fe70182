/*
 * Sound switching on an AudioSource and storage in PlayerPrefs: plain strings and ints, and
 * objects kept as JsonUtility JSON. A missing string reads as "" and a missing int as 0; a missing
 * object loads as null.
 */
using UnityEngine;

#region SettingsUtils
public static class SettingsUtils
{
    #region sound
    /// <summary>
    /// Flips the mute flag and returns true when sound is now on.
    /// </summary>
    public static bool ToggleSound(AudioSource audioSource)
    {
        audioSource.mute = !audioSource.mute;
        return !audioSource.mute;
    }

    public static void EnableSound(AudioSource audioSource, bool enable)
    {
        audioSource.mute = !enable;
    }
    #endregion

    #region prefs
    public static void SaveToPref(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static void SaveToPref(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static string GetStringFromPrefs(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public static int GetIntFromPrefs(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }
    #endregion

    #region objects
    public static void Save<T>(string key, T value)
    {
        PlayerPrefs.SetString(key, JsonUtility.ToJson(value));
    }

    /// <summary>
    /// Returns null when nothing was saved under the key, else a new object filled from the JSON.
    /// </summary>
    public static T Load<T>(string key) where T : class
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return null;
        }

        return JsonUtility.FromJson<T>(PlayerPrefs.GetString(key));
    }
    #endregion
}
#endregion
