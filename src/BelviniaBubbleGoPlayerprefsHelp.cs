/*
 * Thin static wrappers over Unity's PlayerPrefs. Every key-based call puts BelviniaPlayerprefsPath
 * in front of the caller's key before reading, writing or testing it, so a caller passing "Score"
 * actually uses the key "BubbleGoScore".
 */
using UnityEngine;

/// <summary>
/// PlayerPrefs wrappers that prefix every key with BelviniaPlayerprefsPath, so keys cannot clash
/// with unprefixed ones.
/// </summary>
public class BelviniaBubbleGoPlayerprefsHelp : MonoBehaviour {

	/// <summary>
	/// Changing this value at runtime makes every later call address a different set of keys, so
	/// values saved under the old prefix are no longer found.
	/// </summary>
	public static string BelviniaPlayerprefsPath="BubbleGo";

	public static void DeleteAll()
	{
		// Unlike the other methods, this one is not prefixed: it wipes every PlayerPrefs entry,
		// including ones written without this helper.
		PlayerPrefs.DeleteAll ();
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey (BelviniaPlayerprefsPath + key);
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey (BelviniaPlayerprefsPath + key);
	}

	public static void SetInt(string key,int value)
	{
		PlayerPrefs.SetInt (BelviniaPlayerprefsPath+key, value);
	}
	/// <summary>
	/// The second argument is the default that is returned when the prefixed key is absent.
	/// </summary>
	public static int GetInt(string key,int value)
	{
		return PlayerPrefs.GetInt (BelviniaPlayerprefsPath+key, value);
	}
	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt (BelviniaPlayerprefsPath+key);
	}

	public static void SetString(string key,string value)
	{
		PlayerPrefs.SetString (BelviniaPlayerprefsPath+key, value);
	}
	public static string GetString(string key,string value)
	{
		return PlayerPrefs.GetString (BelviniaPlayerprefsPath+key, value);
	}
	public static string GetString(string key)
	{
		return PlayerPrefs.GetString (BelviniaPlayerprefsPath+key);
	}
		
	public static void SetFloat(string key,float value)
	{
		PlayerPrefs.SetFloat (BelviniaPlayerprefsPath+key, value);
	}
	public static float GetFloat(string key,float value)
	{
		return PlayerPrefs.GetFloat (BelviniaPlayerprefsPath+key, value);
	}
	public static float GetFloat(string key)
	{
		return PlayerPrefs.GetFloat (BelviniaPlayerprefsPath+key);
	}
		
}
