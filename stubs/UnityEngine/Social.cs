// Stand-in for the Unity engine: UnityEngine.Social and the UnityEngine.SocialPlatforms interfaces
// the game reaches through it. The active platform is the one a plugin activates (Google Play
// Games); there is none before that.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }

		void ShowAchievementsUI();
	}

	public interface ILocalUser
	{
		string id { get; }

		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}

	/// <summary>The game keeps these in a list and reads no member of them.</summary>
	public interface IAchievement
	{
	}
}
