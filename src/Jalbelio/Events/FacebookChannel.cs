namespace Jalbelio.Events.FacebookChannel
{
	// The Facebook events are the classes of this namespace (the menu takes them in with a using).

	/// <summary>
	/// The user logged in to Facebook and their data came.
	/// </summary>
	public class Login : GameEvent
	{
	}

	/// <summary>
	/// The user logged out of Facebook.
	/// </summary>
	public class Logout : GameEvent
	{
	}

	/// <summary>
	/// A login was cancelled or failed.
	/// </summary>
	public class LoginFailed : GameEvent
	{
		public string error;

		public LoginFailed(string error)
		{
			this.error = error;
		}
	}

	/// <summary>
	/// The menu's Facebook button was tapped: isLogout for the logout button.
	/// </summary>
	public class FacebookButtonPressed : GameEvent
	{
		public bool isLogout;

		public FacebookButtonPressed(bool isLogout)
		{
			this.isLogout = isLogout;
		}
	}

	/// <summary>
	/// The session started, once the Facebook sign-in answered whether the user is connected.
	/// </summary>
	public class SessionStart : GameEvent
	{
		public bool connected;

		public SessionStart(bool connected)
		{
			this.connected = connected;
		}
	}
}
