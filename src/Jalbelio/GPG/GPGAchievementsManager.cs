/*
 * Links local achievement IDs to Play Games achievement IDs and advances achievements when tracked
 * events are logged. Init runs when either the GPGManager provider event or the GPGChannel.Login
 * event arrives, and it does nothing until both gpg and localUser are set. It then loads the ID
 * pairs, registers the mappings with PlayGamesPlatform and fetches achievements. After the fetch
 * callback, it subscribes to TrackingChannel.LogEvent, publishes itself as a provider and, in
 * debug builds, adds a debug entry that opens the achievements UI.
 */
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Quests;
using Jalbelio;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.MHResources;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using static Jalbelio.Events.StickyChannel;

namespace Jalbelio.GPG{

	public class Achivements
	{
		public const string MAGIC_USE_1 = "MAGIC_USE_1";
		public const string ROUND_WIN_100 = "ROUND_WIN_100";
		public const string ROUND_WIN_20_154p = "ROUND_WIN_20_154p";
		public const string TOURNAMENTS_WIN_100 = "TOURNAMENTS_WIN_100";
		public const string MAGIC_USE_100 = "MAGIC_USE_100";
	}

	[DisallowMultipleComponent]
	public class GPGAchievementsManager : MHBehaviour
	{
		#region Unity Methods

		private void Start()
		{
			base.Start();
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<GPGManager>>(this, AtGPGManager);
			EventBus.Instance.AddListener<GPGChannel.Login>(this, AtLogin);
		}
		#endregion

		/// <summary>
		/// Filled by FetchAllAchievements and returned as-is on later calls unless forceRefresh is
		/// true.
		/// </summary>
		public List<IAchievement> allAchievements; // Cache single query

		protected PlayGamesLocalUser localUser;
		protected GPGManager gpg;
		/// <summary>
		/// True while LoadAchievements is pending, so overlapping fetch requests get null instead
		/// of starting a second load.
		/// </summary>
		protected bool fetchAchRunning;
		protected Dictionary<string,string> localToGAGID;

		protected void AtGPGManager(ProviderRequestAsync<GPGManager> ev) {
			gpg = ev.instance;
			Init();
		}
		protected void AtLogin(GPGChannel.Login ev)
		{
			localUser = ev.user;
			Init();
		}
		/** Fetch data from server. */
		protected void Init()
		{
			if (localUser == null || gpg == null) return;
			this.Log("GPG Ach", "INITED");


			StringPairList gagIDPairs = ResourceLoader.Load<StringPairList>(new FeatureSkinElementSlugs("SplashScreenLoader", "achiv_id_list"));

			if (gagIDPairs == null) {
				Debug.LogError("Cannot find achiv_id_list (GPGS achievements ids) in build");
				return;
			}
			localToGAGID = gagIDPairs.GetAsDictionary();

			foreach (var localID in localToGAGID.Keys) {
				PlayGamesPlatform.Instance.AddIdMapping(localID, localToGAGID[localID]);
			}
			// The callback ignores the list it gets, so the subscription and provider publish
			// happen even when the fetch hands back null.
			FetchAllAchievements((list)=> {
				EventBus.Instance.AddListener<TrackingChannel.LogEvent>(this,AtLoggedEvent);
				EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<GPGAchievementsManager>(this));
				if (Debug.isDebugBuild) {
					eventBus.Publish(
						new DebugChannel.AddDebugFunction {
							name="GPG/GPG Achievements",
							function = ()=>{ShowUI();}
						}
					);
				}

			});

		}
		/**
		 * Check if the loggedEvent matches to any GPY Achievement. Increment the achievement in that case.
		 */
		protected Dictionary<string,List<string>> eventToLocalAchID = new Dictionary<string,List<string>>()
		{
			{ "Magic|Magic", new List<string>{Achivements.MAGIC_USE_1, Achivements.MAGIC_USE_100} },
			{ "Game|TWin 4k", new List<string>{Achivements.ROUND_WIN_100} },
			{ "Game|Win points", new List<string>{Achivements.ROUND_WIN_100} },

			{ "Quest|Condition|154p", new List<string>{Achivements.ROUND_WIN_20_154p} },
			{ "Game|Win 4k|Round 3", new List<string>{Achivements.TOURNAMENTS_WIN_100} },
			{ "Game|Win points|Round 3", new List<string>{Achivements.TOURNAMENTS_WIN_100} },
		};
		
		protected void AtLoggedEvent(TrackingChannel.LogEvent e)	
		{
			if (localUser == null)
				return;
			if (!localUser.authenticated)
				return;

			foreach (var key in eventToLocalAchID.Keys)
			{
				// Matches a key against both category|action and category|action|label. For
				// category Game, action Win points and label Round 3, this matches Game|Win points
				// (ROUND_WIN_100) and Game|Win points|Round 3 (TOURNAMENTS_WIN_100), so both are
				// incremented.
				if (key == e.category + "|" + e.action
					|| key == e.category + "|" + e.action + "|" + e.label
				)
				{
					foreach (var achievLocalID in eventToLocalAchID[key])
					{
						try {
							// A value of zero or below still counts as one step. The try block
							// keeps a failure on one achievement, such as a missing mapping or a
							// null achievement, from stopping the rest.
							IncrementAchivement(achievLocalID, (int)Mathf.Max(1, e.value) );
						}
						catch(System.Exception err) {
							Debug.LogError(err);
						}
					}
				}
			}
		}
		public void ShowUI()
		{
			Social.ShowAchievementsUI();
		}

		/**
		 * Increment progress for an achievment.
		 */
		public	void IncrementAchivement(string achLocalID, int steps = 1)
		{
			this.Log("GPG Ach", "Increment ach "+achLocalID +" by "+steps);
			// The dictionary indexer throws when achLocalID has no entry, so every local ID used
			// must appear in achiv_id_list.
			string gagID = localToGAGID[achLocalID];
			if (gagID == null || gagID.Length == 0) {
				Logger.Warn("Skipping GPGS achievem increment because no liveId in config " + achLocalID);
				return;
			}

			// In the editor the call stops after the ID check, so nothing reaches Play Games.
			if (Application.isEditor) return;

			if (localUser == null || !localUser.authenticated)
			{
				this.Log("GPG Ach", "skipping IncrementAchivement because user is not logged in");
				return;
			}

			Achievement ach = PlayGamesPlatform.Instance.GetAchievement(gagID);
			if (ach == null) {
				throw new UnityException("Achievement is null: "+achLocalID);
			}

			if (ach.IsUnlocked) {
				this.Log("GPG Ach", "skipping already completed "+achLocalID);
				return;
			}
			System.Action<bool> callback = (bool success) => {
				if (success == false) {
					Debug.LogError("GPG ACH increment did not worked, progress is lost " + achLocalID+" "+steps);
				}
			};
			// Incremental achievements move by the given steps; any other kind is reported at 100
			// progress, which unlocks it at once.
			if (ach.IsIncremental) {
				PlayGamesPlatform.Instance.IncrementAchievement(ach.Id, steps, callback);
			}
			else {
				PlayGamesPlatform.Instance.ReportProgress( ach.Id, 100f, callback);
			}
		}


		/**
		 *  get information about the current achievements of the user
		 */
		public void FetchAllAchievements(System.Action<List<IAchievement>> callback, bool forceRefresh = false)
		{
			// Hands null to the callback when the user is not signed in or a fetch is already
			// running, so callers must handle a null list.
			if (localUser == null || !localUser.authenticated)
			{
				Logger.Error("FetchAllQuests localUser is not loggeed in yet.");
				if (callback != null) callback(null);
				return;
			}


			if (fetchAchRunning)
			{
				Logger.Warn("FetchAllQuests Cannot start a new fetch, already running - return later");
				if (callback != null) callback(null);
				return;
			}

			if (allAchievements != null && forceRefresh == false)
			{
				if (callback != null) callback(allAchievements);
				return;
			}

			fetchAchRunning = true;
			PlayGamesPlatform.Instance.LoadAchievements(
				(achivs) =>
				{
					// Copies the loaded achievements into a new list that becomes the cache.
					allAchievements = new List<IAchievement>(achivs);
					fetchAchRunning = false;

					if (callback != null) callback(allAchievements);
				});

		}

	}
}
