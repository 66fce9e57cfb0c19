using System.Collections.Generic;
using Jalbelio.Base;

namespace Jalbelio.Leaderboard
{
	/// <summary>
	/// Base of the leaderboard managers: the user's data and ranks go to and come from the game
	/// server's leaderboard (ConfigUrls' address, /leaderboard/v{version}/{call}), under the user's
	/// ldbIdentifier. Keeps, per leaderboard, the latest ranks, the points still to send, and the
	/// reward the user earned in the last finished version (week, day...) until it is cleared; a
	/// leaderboard with none reads 0. The reward and the points to send last from run to run.
	/// </summary>
	public class LeaderboardBase : MHModel
	{
		protected Dictionary<LeaderboardTypes.Types, int> lastVersionRewardQuantity = new Dictionary<LeaderboardTypes.Types, int>();
		protected Dictionary<LeaderboardTypes.Types, LeaderboardRanksServerData> currentRank = new Dictionary<LeaderboardTypes.Types, LeaderboardRanksServerData>();
		protected Dictionary<LeaderboardTypes.Types, int> pointsAbsolute = new Dictionary<LeaderboardTypes.Types, int>();

		/// <summary>
		/// The user's id on the leaderboards (the CIL document's id).
		/// </summary>
		protected string ldbIdentifier;
		/// <summary>
		/// Set once the server took the user's data.
		/// </summary>
		protected bool connectionEstablied = false;
		protected bool rankRequestInprogress = false;

		private static readonly string clientSession = System.Guid.NewGuid().ToString("N");

		public LeaderboardBase()
		{
			foreach (LeaderboardTypes.Types type in System.Enum.GetValues(typeof(LeaderboardTypes.Types)))
			{
				lastVersionRewardQuantity[type] = (int)MHPlayerPrefs.GetPref(PrefType.INT, "ldb_last_version_reward_" + type, 0);
			}
		}

		public int GetLastVersionRewardQuantity(LeaderboardTypes.Types type)
		{
			int quantity;
			return lastVersionRewardQuantity.TryGetValue(type, out quantity) ? quantity : 0;
		}

		/// <summary>
		/// The reward was given: it reads 0, and the version it came from never gives it again.
		/// </summary>
		public void ClearLastVersionReward(LeaderboardTypes.Types type)
		{
			MHPlayerPrefs.SetPref(PrefType.INT, "ldb_reward_version_viewed_" + type, (int)MHPlayerPrefs.GetPref(PrefType.INT, "ldb_last_version_reward_version_" + type, 0));
			MHPlayerPrefs.SetPref(PrefType.INT, "ldb_last_version_reward_" + type, 0);
			lastVersionRewardQuantity[type] = 0;
		}

		/// <summary>
		/// The ranks told the last finished version and its reward: the reward is kept unless that
		/// version's reward was already given. (Callers store the version as ldb_last_week_version_
		/// after this runs.)
		/// </summary>
		protected virtual void AfterRanksUpdate(LeaderboardTypes.Types type, int lastVersionVersion, int reward)
		{
			// A tower board's version ended since its ranks came last: the tower hears the user's place in it.
			LeaderboardRanksServerData latest = GetLatestRank(type);
			if (type != LeaderboardTypes.Types.GLOBAL_WEEKLY && latest != null && lastVersionVersion > (int)MHPlayerPrefs.GetPref(PrefType.INT, "ldb_last_week_version_" + type, 0))
			{
				Events.EventBus.Instance.Publish(new Tower.TowerChannel.LeaderboardReset(latest.GetLastVersionPoints(), latest.GetLastVersionRank(), reward));
			}
			if (lastVersionVersion > (int)MHPlayerPrefs.GetPref(PrefType.INT, "ldb_reward_version_viewed_" + type, 0))
			{
				MHPlayerPrefs.SetPref(PrefType.INT, "ldb_last_version_reward_version_" + type, lastVersionVersion);
				MHPlayerPrefs.SetPref(PrefType.INT, "ldb_last_version_reward_" + type, reward);
				lastVersionRewardQuantity[type] = reward;
			}
		}

		public LeaderboardRanksServerData GetLatestRank(LeaderboardTypes.Types type)
		{
			LeaderboardRanksServerData data;
			return currentRank.TryGetValue(type, out data) ? data : null;
		}

		/// <summary>
		/// Points won on the leaderboard since they were last sent.
		/// </summary>
		public int GetPointsToIncrement(LeaderboardTypes.Types type)
		{
			return (int)MHPlayerPrefs.GetPref(PrefType.INT, "ldb_points_to_increment_" + type, 0);
		}

		public void AddPointsToIncrement(LeaderboardTypes.Types type, int points)
		{
			MHPlayerPrefs.SetPref(PrefType.INT, "ldb_points_to_increment_" + type, GetPointsToIncrement(type) + points);
		}

		/// <summary>
		/// The user's points on the leaderboard are these, sent with the next ranks request.
		/// </summary>
		public void SetPointsAbsolute(LeaderboardTypes.Types type, int points)
		{
			pointsAbsolute[type] = points;
		}

		protected string GetLeaderboardApiUrl(int version, string call)
		{
			return ConfigManager.ConfigUrls.Mhapi_base + "/leaderboard/v" + version + "/" + call;
		}

		protected virtual int GetLeaderboardApiVersion()
		{
			return 1;
		}

		protected Dictionary<string, string> GetHeaders()
		{
			return new Dictionary<string, string>() { { "client_session", clientSession }, { "ldb_id", ldbIdentifier } };
		}

		/// <summary>
		/// Sends the user's data (name, fbid...) for this game.
		/// </summary>
		protected void UpdateUserData(Dictionary<string, string> paramList, WebRequest.WebRequestCallback callback)
		{
			paramList["game"] = ConfigManager.ConfigMain.Leaderboard_game;
			new WebRequest().Execute(GetLeaderboardApiUrl(GetLeaderboardApiVersion(), "UserData"), paramList, callback, GetHeaders(), true);
		}

		/// <summary>
		/// Adds pointGain (and sets the absolute points, when set) to the user's points on the
		/// leaderboard and asks for its ranks; once answered, the points sent are no more to send.
		/// </summary>
		protected void GetRanks(LeaderboardTypes.Types type, WebRequest.WebRequestCallback callback, int pointGain)
		{
			Dictionary<string, string> paramList = new Dictionary<string, string>();
			paramList.Add("game", ConfigManager.ConfigMain.Leaderboard_game);
			paramList.Add("type", type.ToString().ToLower());
			paramList.Add("points", pointGain.ToString());
			int absolute;
			bool hasAbsolute = pointsAbsolute.TryGetValue(type, out absolute);
			if (hasAbsolute)
			{
				paramList.Add("points_absolute", absolute.ToString());
			}
			new WebRequest().Execute(GetLeaderboardApiUrl(GetLeaderboardApiVersion(), "Ranks"), paramList, new WebRequest.WebRequestCallback((WebRequest.Result result) =>
			{
				AddPointsToIncrement(type, -pointGain);
				int now;
				if (hasAbsolute && pointsAbsolute.TryGetValue(type, out now) && now == absolute)
				{
					pointsAbsolute.Remove(type);
				}
				callback.onSuccess(result);
			}, callback.onFailed), GetHeaders(), true);
		}

		public virtual void SendUserDataToServer()
		{
		}

		public virtual void FetchRankDataFromServer(LeaderboardTypes.Types type)
		{
		}

		/// <summary>
		/// The reward of a place, where the leaderboard's own rules give one; else the server's.
		/// </summary>
		public virtual int GetRewardAmountForRank(int rank)
		{
			return 0;
		}
	}
}
