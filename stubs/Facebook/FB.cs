// Stand-in for the Facebook sign-in SDK: Init answers at once, a login succeeds for a local user
// (the device's user name), and the login is kept in PlayerPrefs, so it lasts from run to run as
// the SDK's access token does. Answers come on the frame loop, as plugin callbacks do; every call
// is logged.
using System;
using UnityEngine;

namespace Facebook
{
	/// <summary>
	/// The answer to a login.
	/// </summary>
	public class LoginResult
	{
		public string Error;
		public bool Cancelled;
		public string UserId;
		public string UserName;
	}

	public static class FB
	{
		const string UserKey = "facebook_stand_in_user";

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return IsInitialized && PlayerPrefs.HasKey(UserKey); } }

		/// <summary>
		/// The logged-in user's id, or null.
		/// </summary>
		public static string UserId { get { return IsLoggedIn ? PlayerPrefs.GetString(UserKey) : null; } }

		public static string UserName { get { return IsLoggedIn ? Environment.UserName : null; } }

		public static void Init(Action onInitComplete)
		{
			Debug.Log("Facebook stand-in: Init");
			IsInitialized = false;
			PlayerLoop.Answer(() =>
			{
				IsInitialized = true;
				onInitComplete();
			});
		}

		public static void LogInWithReadPermissions(string[] permissions, Action<LoginResult> callback)
		{
			Debug.Log("Facebook stand-in: LogIn " + string.Join(",", permissions));
			PlayerLoop.Answer(() =>
			{
				if (!IsInitialized)
				{
					callback(new LoginResult { Error = "Facebook is not initialized" });
					return;
				}
				if (!PlayerPrefs.HasKey(UserKey))
				{
					PlayerPrefs.SetString(UserKey, "local-" + Environment.UserName);
					PlayerPrefs.Save();
				}
				callback(new LoginResult { UserId = UserId, UserName = UserName });
			});
		}

		public static void LogOut()
		{
			Debug.Log("Facebook stand-in: LogOut");
			PlayerPrefs.DeleteKey(UserKey);
			PlayerPrefs.Save();
		}
	}
}
