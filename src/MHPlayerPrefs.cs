using UnityEngine;

/// <summary>
/// Typed access to PlayerPrefs; a bool is kept as 0 or 1.
/// </summary>
public static class MHPlayerPrefs
{
	public static object GetPref(PrefType type, string key, object defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}
		if (type == PrefType.BOOL)
		{
			return PlayerPrefs.GetInt(key) != 0;
		}
		return PlayerPrefs.GetInt(key);
	}

	public static void SetPref(PrefType type, string key, object value)
	{
		if (type == PrefType.BOOL)
		{
			PlayerPrefs.SetInt(key, (bool)value ? 1 : 0);
		}
		else
		{
			PlayerPrefs.SetInt(key, (int)value);
		}
		PlayerPrefs.Save();
	}
}
