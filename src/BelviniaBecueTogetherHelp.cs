using UnityEngine;

/// <summary>
/// Thin wrapper over PlayerPrefs. Every key is prefixed with BelviniaBecueTogetherHelpName, so
/// "SoundValue" is stored as "BecueTogetherSoundValue". Changing the prefix makes saved values
/// unreachable.
/// </summary>
public class BelviniaBecueTogetherHelp : MonoBehaviour
{
    public static string BelviniaBecueTogetherHelpName = "BecueTogether";

    public static void DeleteAll()
    {
        // Not limited to the prefix: this clears every PlayerPrefs entry, including those stored
        // by BelviniaSixCornersHelp and TJAds.
        PlayerPrefs.DeleteAll();
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(BelviniaBecueTogetherHelpName + key);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(BelviniaBecueTogetherHelpName + key);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(BelviniaBecueTogetherHelpName + key, value);
    }

    public static int GetInt(string key, int value)
    {
        return PlayerPrefs.GetInt(BelviniaBecueTogetherHelpName + key, value);
    }

    public static int GetInt(string key)
    {
        // With no default, a missing key returns 0.
        return PlayerPrefs.GetInt(BelviniaBecueTogetherHelpName + key);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(BelviniaBecueTogetherHelpName + key, value);
    }

    public static string GetString(string key, string value)
    {
        return PlayerPrefs.GetString(BelviniaBecueTogetherHelpName + key, value);
    }

    public static string GetString(string key)
    {
        // With no default, a missing key returns an empty string.
        return PlayerPrefs.GetString(BelviniaBecueTogetherHelpName + key);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(BelviniaBecueTogetherHelpName + key, value);
    }

    public static float GetFloat(string key, float value)
    {
        return PlayerPrefs.GetFloat(BelviniaBecueTogetherHelpName + key, value);
    }

    public static float GetFloat(string key)
    {
        // With no default, a missing key returns 0.
        return PlayerPrefs.GetFloat(BelviniaBecueTogetherHelpName + key);
    }
}
