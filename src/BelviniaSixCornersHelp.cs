/*
 * Static helpers over PlayerPrefs that build each stored key by prepending
 * BelviniaSixCornersHelpName, so SetInt("Level", 3) writes "SixCornersLevel"; nothing is cached
 * and every call goes straight to PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// Same PlayerPrefs wrapper as BelviniaBecueTogetherHelp, with the prefix "SixCorners". The two keep
/// separate keys, but DeleteAll clears both.
/// </summary>
public class BelviniaSixCornersHelp : MonoBehaviour
{
    /// <summary>
    /// 资源路径
    /// </summary>
    public static string ResourcesName = "SixCorners/";

    /// <summary>
    /// Reassigning this at run time moves every later read and write to new keys; values stored
    /// under the old prefix stay on disk but are no longer reached.
    /// </summary>
    public static string BelviniaSixCornersHelpName = "SixCorners";

    public static void DeleteAll()
    {
        // Ignores the prefix entirely, so unprefixed entries such as TJAds.freeAd are wiped as
        // well.
        PlayerPrefs.DeleteAll();
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(BelviniaSixCornersHelpName + key);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(BelviniaSixCornersHelpName + key);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(BelviniaSixCornersHelpName + key, value);
    }

    /// <summary>
    /// The second argument is the fallback returned when the prefixed key has never been set.
    /// </summary>
    public static int GetInt(string key, int value)
    {
        return PlayerPrefs.GetInt(BelviniaSixCornersHelpName + key, value);
    }

    /// <summary>
    /// Without a fallback, PlayerPrefs returns 0 for a missing key; the string and float variants
    /// below likewise return an empty string and 0.
    /// </summary>
    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(BelviniaSixCornersHelpName + key);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(BelviniaSixCornersHelpName + key, value);
    }

    public static string GetString(string key, string value)
    {
        return PlayerPrefs.GetString(BelviniaSixCornersHelpName + key, value);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(BelviniaSixCornersHelpName + key);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(BelviniaSixCornersHelpName + key, value);
    }

    public static float GetFloat(string key, float value)
    {
        return PlayerPrefs.GetFloat(BelviniaSixCornersHelpName + key, value);
    }

    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(BelviniaSixCornersHelpName + key);
    }
}
