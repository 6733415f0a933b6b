using UnityEngine;

/// <summary>
/// Saved data over PlayerPrefs. Keys are stored Base64-encoded and int values as
/// ExMethod.IntEncry of the value; float values are stored as they are.
/// </summary>
public static class DataEncry
{
	public static int PrefsIntGet(string key, int defaultValue)
	{
		string k = key.Base64Encry();
		if(!PlayerPrefs.HasKey(k))
			return defaultValue;
		return PlayerPrefs.GetInt(k).IntDecry();
	}

	public static void PrefsIntSet(string key, int value)
	{
		PlayerPrefs.SetInt(key.Base64Encry(), value.IntEncry());
	}

	public static float PrefsFloatGet(string key, float defaultValue)
	{
		string k = key.Base64Encry();
		if(!PlayerPrefs.HasKey(k))
			return defaultValue;
		return PlayerPrefs.GetFloat(k);
	}

	public static void PrefsFloatSet(string key, float value)
	{
		PlayerPrefs.SetFloat(key.Base64Encry(), value);
	}

	public static int IntEncry(int value)
	{
		return ExMethod.IntEncry(value);
	}

	public static int IntDecry(int value)
	{
		return ExMethod.IntDecry(value);
	}
}
