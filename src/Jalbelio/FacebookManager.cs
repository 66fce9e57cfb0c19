using Facebook;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Events.FacebookChannel;

namespace Jalbelio
{
	/// <summary>
	/// Scene component of the program's root: it starts the Facebook sign-in, provides itself, tells
	/// SessionStart once the sign-in answers, and logs the user in and out, publishing Login,
	/// LoginFailed and Logout.
	/// </summary>
	public class FacebookManager : MHBehaviour
	{
		public string[] readPermissions = { "public_profile" };

		private string userId;
		private string userName;

		void Awake()
		{
			FB.Init(AtInitComplete);
		}

		void OnDestroy()
		{
			EventBus.Instance.RemoveAllListeners(this);
		}

		private void AtInitComplete()
		{
			if (FB.IsLoggedIn)
			{
				userId = FB.UserId;
				userName = FB.UserName;
			}
			EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<FacebookManager>(this));
			EventBus.Instance.Publish(new SessionStart(isLoggedInAndHasData()));
		}

		/// <summary>
		/// Logged in, with the user's id and name at hand.
		/// </summary>
		public bool isLoggedInAndHasData()
		{
			return FB.IsLoggedIn && userId != null;
		}

		public void LoginFB()
		{
			FB.LogInWithReadPermissions(readPermissions, (result) =>
			{
				if (result.Cancelled || !string.IsNullOrEmpty(result.Error) || result.UserId == null)
				{
					Logger.Warn("Facebook login failed: " + (result.Cancelled ? "cancelled" : result.Error));
					EventBus.Instance.Publish(new LoginFailed(result.Cancelled ? "cancelled" : result.Error));
					return;
				}
				userId = result.UserId;
				userName = result.UserName;
				EventBus.Instance.Publish(new Login());
			});
		}

		public void Logout()
		{
			FB.LogOut();
			userId = null;
			userName = null;
			EventBus.Instance.Publish(new Logout());
		}

		public string GetUserName()
		{
			return userName;
		}
	}
}
