using UnityEngine;

/// <summary>
/// The id of the user's play session on this device: made on first use and kept in the player
/// prefs, so that values saved under it last across runs.
/// </summary>
public static class MHSessionID
{
	private const string KEY = "mh_session_id";

	public static string Get()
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
