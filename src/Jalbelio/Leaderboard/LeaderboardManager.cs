using System.Collections.Generic;
using AlraVex;
using Jalbelio.CIL;
using Jalbelio.Events;
using UnityEngine;

namespace Jalbelio.Leaderboard
{
	/// <summary>
	/// The global weekly leaderboard: once the user's CIL document is there it sends the user's data
	/// and fetches the ranks, with last week's place and reward (for a user the server already has,
	/// at once, so that the reward is known as the start flow opens); a won tournament adds a point and
	/// sends it. It provides itself as the LeaderboardBase.
	/// </summary>
	public class LeaderboardManager : LeaderboardBase
	{
		protected CILManager cil;
		protected UserManager userManager;
		/// <summary>
		/// The id whose data the server took, in an earlier run too.
		/// </summary>
		protected const string userSentKey = "ldb_user_sent";

		public LeaderboardManager()
		{
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<CILManager>>(this, ev => cil = ev.instance);
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<UserManager>>(this, ev => userManager = ev.instance);
			EventBus.Instance.AddListener<CilEventChannel.DocumentUpdate>(this, AtCilUpdate);
			EventBus.Instance.AddListener<TournamentChannel.TournamentEnded>(this, ev =>
			{
				if (ev.userWon)
				{
					AddPointsToIncrement(LeaderboardTypes.Types.GLOBAL_WEEKLY, 1);
					FetchRankDataFromServer(LeaderboardTypes.Types.GLOBAL_WEEKLY);
				}
			});
			EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<LeaderboardBase>(this));
		}

		/// <summary>
		/// Sends the user's data before the first connection; a user the server took in an earlier
		/// run has the ranks fetched at once, beside it.
		/// </summary>
		protected void AtCilUpdate(CilEventChannel.DocumentUpdate ev)
		{
			if (connectionEstablied)
			{
				return;
			}
			SendUserDataToServer();
			if (PlayerPrefs.GetString(userSentKey) == ev.document.cilID)
			{
				connectionEstablied = true;
				FetchRankDataFromServer(LeaderboardTypes.Types.GLOBAL_WEEKLY);
			}
		}

		public override void SendUserDataToServer()
		{
			if (cil == null || !cil.HasData())
			{
				return;
			}
			ldbIdentifier = cil.currentDocument.cilID;
			Dictionary<string, string> paramList = new Dictionary<string, string>();
			if (userManager != null && userManager.userPlayer.HasFacebookId())
			{
				paramList.Add("name", userManager.userPlayer.GetFirstName());
				paramList.Add("fbid", userManager.userPlayer.GetFacebookId());
			}
			UpdateUserData(paramList, new WebRequest.WebRequestCallback((WebRequest.Result result) =>
			{
				PlayerPrefs.SetString(userSentKey, ldbIdentifier);
				PlayerPrefs.Save();
				if (!connectionEstablied)
				{
					connectionEstablied = true;
					FetchRankDataFromServer(LeaderboardTypes.Types.GLOBAL_WEEKLY);
				}
			}, (WebRequest.Result result) =>
			{
				Debug.LogWarning("LeaderboardManager/UserData failed " + result.statusCode + " " + result.response);
			}));
		}

		public override void FetchRankDataFromServer(LeaderboardTypes.Types type)
		{
			if (!connectionEstablied)
			{
				SendUserDataToServer();
				return;
			}
			if (rankRequestInprogress)
			{
				return;
			}
			rankRequestInprogress = true;
			GetRanks(type, new WebRequest.WebRequestCallback((WebRequest.Result result) =>
			{
				rankRequestInprogress = false;
				LeaderboardRanksServerData rankData = new LeaderboardRanksServerData(type, result.GetResponseAsJSON());
				currentRank[type] = rankData;
				if (rankData.HasLastVersionData())
				{
					AfterRanksUpdate(type, rankData.GetLastVersionVersion(), rankData.GetLastVersionReward());
				}
				EventBus.Instance.Publish(new LeaderboardChannel.RankUpdate(type, rankData));
			}, (WebRequest.Result result) =>
			{
				rankRequestInprogress = false;
				Debug.LogWarning("LeaderboardManager/Ranks failed " + result.statusCode + " " + result.response);
			}), GetPointsToIncrement(type));
		}
	}
}
