using UnityEngine;

/// <summary>
/// The device's id: made on first use and kept in the player prefs.
/// </summary>
public static class MHDeviceID
{
	private const string KEY = "mh_device_id";

	public static string deviceUniqueIdentifier
	{
		get
		{
			string id = PlayerPrefs.GetString(KEY, "");
			if (id == "")
			{
				id = System.Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString(KEY, id);
			}
			return id;
		}
	}
}
