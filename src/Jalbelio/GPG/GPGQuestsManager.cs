/*
 * Drives Play Games quests: fetching the list, showing the quest UI, accepting quests and claiming
 * milestones. It stores the GPGManager from its provider event and the user from GPGChannel.Login,
 * and Init goes on only once both are known. Init then adds a debug menu entry, optionally fetches
 * quests and publishes this manager as a provider. Only one fetch runs at a time, and callers'
 * callbacks are queued in FetchCallbacks and run from Update after the running fetch ends. A
 * successful accept or claim publishes GPGChannel.AcceptQuest or GPGChannel.ClaimReward, which
 * RewardManager listens for, and then refetches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Quests;
using Jalbelio.Base;
using Jalbelio.Events;
using MH = Jalbelio;
using System.Xml.Serialization;
using SimpleJSON;
using AlraVex;
using Jalbelio.GPG;
using System.Linq;

namespace Jalbelio.GPG
{
	/// <summary>
	/// Wrapper around GPG logic, makes it work together with debug, generates events, feedback, loggings, GUI
	/// </summary>
	[DisallowMultipleComponent]
	public class GPGQuestsManager : MHBehaviour
	{

		/// <summary>
		/// One-time callbacks, called after a fetch is complete
		/// </summary>
		public List<Action<List<IQuest>>> FetchCallbacks = new List<Action<List<IQuest>>>();

		///which quests do we have?
		public List<IQuest> allQuests { get; private set; }

		///how many do we have to pay attention to -- i.e. not completed or claimed yet
		public int? countQuestsOpenAndToClaim { get; private set; }

		protected PlayGamesLocalUser localUser;

		protected GPGManager gpg;

		/// <summary>
		/// True from the start of FetchMatchingState until its callback ends. While true it blocks
		/// a second fetch and holds back FetchCallbacks in Update.
		/// </summary>
		protected bool fetchQuestsRunning;

		#region Lifecycle

		// Use this for initialization
		private void Start()
		{
			base.Start();
			Jalbelio.Events.EventBus.Instance.AddListener<Jalbelio.Events.StickyChannel.ProviderRequestAsync<GPGManager>>(this, AtGPGManager);
			Jalbelio.Events.EventBus.Instance.AddListener<GPGChannel.Login>(this, AtLogin);
		}


		protected void AtGPGManager(Jalbelio.Events.StickyChannel.ProviderRequestAsync<GPGManager> ev)
		{
			this.gpg = ev.instance;
			Init();
		}

		protected void AtLogin(GPGChannel.Login ev)
		{
			this.localUser = ev.user;
			Init();
		}
		#endregion

		#region Initing
		/// <summary>
		/// Do the initialization AFTER login, activate and populate
		/// </summary>
		protected void Init()
		{
			if (localUser == null || gpg == null)
			{
				return;
			}
			this.Log("GPG ", "INITED");
			if (UnityEngine.Debug.isDebugBuild)
			{
				eventBus.Publish(new Jalbelio.Events.DebugChannel.AddDebugFunction()
				{
					name = "GPG/GPG quests (all)",
					function = () =>
					{
						ViewQuests();
					}
				});
			}
			if (gpg.module.app_start_fetch_quests.AsBool == true)
			{
				Logger.Info("auto fetching all quests!");
				this.FetchAllQuests(null, false);
			}

			Jalbelio.Events.EventBus.Instance.Publish(new Jalbelio.Events.StickyChannel.ProviderRequestAsync<GPGQuestsManager>(this));
		}
		#endregion

		#region Quests

		/// <summary>
		/// Show the GPG quest UI
		/// </summary>
		public void ViewQuests()
		{
			this.Log("GPG ", "ViewQuests");
			PlayGamesPlatform.Instance.Quests.ShowAllQuestsUI(delegate (QuestUiResult result, IQuest quest, IQuestMilestone milestone)
			{
				this.Log("GPG ", "ShowAllQuestsUI " + result.ToString());
				if (result == QuestUiResult.UserRequestsQuestAcceptance)
				{
					this.AcceptQuest(quest, null);
				}
				if (result == QuestUiResult.UserRequestsMilestoneClaiming)
				{
					this.ClaimMilestone(milestone, null);
				}
			});
		}

		public void ViewQuest(string questId)
		{
			this.GetQuest(questId, delegate (IQuest result)
			{
				ViewQuest(result);
			});
		}
		/// <summary>
		/// Show the GPG quest UI
		/// </summary>
		public void ViewQuest(IQuest questWanted)
		{
			this.Log("GPG ", "ViewQuest" + questWanted.ToString());
			PlayGamesPlatform.Instance.Quests.ShowSpecificQuestUI(questWanted, delegate (QuestUiResult result, IQuest quest, IQuestMilestone milestone)
			{
				this.Log("GPG ", "ViewQuest " + result.ToString());
				if (result == QuestUiResult.UserRequestsQuestAcceptance)
				{
					this.AcceptQuest(quest, null);
				}
				else if (result == QuestUiResult.UserRequestsMilestoneClaiming)
				{
					this.ClaimMilestone(milestone, null);
				}
				else
				{
					this.Log("GPG", "ViewQuest result " + result.ToString());
				}
			});
		}

		/// <summary>
		/// Search for a quest in the list of allQuests
		/// </summary>
		/// <param name="questID"></param>
		/// <param name="callback"></param>
		public void GetQuest(string questID, Action<IQuest> callback)
		{
			// Searches the list from the last successful fetch. An ID not found there logs an
			// error, and the callback is never called.
			foreach (IQuest quest in this.allQuests)
			{
				if (quest.Id == questID)
				{
					callback(quest);
					return;
				}
			}
			Debug.LogError("GPG GetQuest cannot find " + questID);
		}

		/// <summary>
		/// Accepts a quest
		/// </summary>
		/// <remarks>Call this when user presses "accept" in UI</remarks>
		/// <param name="toAccept">The quest to accept</param>
		/// <param name="callback">Called after quest has been accepted</param>
		public void AcceptQuest(IQuest toAccept, Action<bool> callback = null)
		{
			this.Log("GPG ", "AcceptQuest");
			PlayGamesPlatform.Instance.Quests.Accept(toAccept, delegate (QuestAcceptStatus status, IQuest quest)
			{
				try
				{
					this.Log("GPG ", "AcceptQuest " + status + " " + ((quest == null) ? "null" : quest.ToString()));
				}
				catch (Exception excp)
				{
					Logger.Exception(excp);
				}
				// The refetch after success brings the newly accepted quest into allQuests and the
				// open count.
				if (status == QuestAcceptStatus.Success)
				{
					if (callback != null)
						callback.Invoke(true);
					Jalbelio.Events.EventBus.Instance.PublishWithFeedback(new GPGChannel.AcceptQuest(quest));
					this.FetchAllQuests(null, false);
				}
				else
				{
					if (callback != null)
						callback.Invoke(false);
					Debug.LogError("AcceptQuest returned status " + status.ToString());
				}
			});
		}

		/// <summary>
		/// Claims a quest milestone
		/// </summary>
		/// <param name="toClaim">To claim.</param>
		/// <param name="callback">Callback.</param>
		public void ClaimMilestone(IQuestMilestone toClaim, Action<bool> callback = null)
		{
			this.Log("GPG ", "ClaimMilestone");
			PlayGamesPlatform.Instance.Quests.ClaimMilestone(toClaim, delegate (QuestClaimMilestoneStatus status, IQuest quest, IQuestMilestone milestone)
			{

				try
				{
					this.Log("GPG ", " ClaimMilestone " + status + " " + ((quest == null) ? "null" : quest.ToString()) + " " + ((milestone == null) ? "null" : milestone.ToString()));
				}
				catch (Exception excp)
				{
					Logger.Exception(excp);
				}
				if (status == QuestClaimMilestoneStatus.Success)
				{
					if (callback != null)
						callback.Invoke(true);
					// PublishWithFeedback returns how many listeners took the event.
					// RewardManager's AtClaimReward is one listener, and it hands out the
					// currency.
					var listenerCount = Jalbelio.Events.EventBus.Instance.PublishWithFeedback(new GPGChannel.ClaimReward(quest, milestone));
					if (listenerCount == 0)
					{
						string questName = (quest == null) ? "null" : quest.Name;
						// The throw comes after callback(true) and skips the refetch below.
						throw new UnityException("Claim reward but noone listened, reward lost." + questName);
					}
					this.FetchAllQuests(null, false);
				}
				else
				{
					if (callback != null)
						callback.Invoke(false);
					Debug.LogError("ClaimMilestone returned status " + status.ToString());
				}
			});
		}

		/// <summary>
		/// Fetchs all quests from GPG
		/// </summary>
		/// <param name="callback">Called after fetch</param>
		/// <param name="forceRefresh">If true never pull from cache.</param>
		public void FetchAllQuests(Action<List<IQuest>> callback = null, bool forceRefresh = false)
		{
			// Without a signed-in user the callback gets null at once and is not queued.
			if (localUser == null || !localUser.authenticated)
			{
				Logger.Error("FetchAllQuests localUser is not loggeed in yet.");
				if (callback != null)
					callback.Invoke(null);
				return;
			}
			// The callback is queued even when a fetch is already running, so it joins that fetch
			// and receives its result. Null callbacks are queued too and skipped in Update.
			this.FetchCallbacks.Add(callback);
			if (fetchQuestsRunning)
			{
				Logger.Warn("FetchAllQuests Cannot start a new fetch, already running - return later");
				return;
			}
			fetchQuestsRunning = true;
			// Cleared up front so readers see null rather than old data until this fetch succeeds.
			// After a failure both stay null, and queued callbacks receive null.
			allQuests = null;
			countQuestsOpenAndToClaim = null;


			PlayGamesPlatform.Instance.Quests.FetchMatchingState(forceRefresh ? DataSource.ReadNetworkOnly : DataSource.ReadCacheOrNetwork, QuestFetchFlags.All, delegate (ResponseStatus rs, List<IQuest> quests)
			{
				bool success = rs == ResponseStatus.Success || rs == ResponseStatus.SuccessWithStale;
				// A forced refresh rejects SuccessWithStale, so cached data counts as a failure
				// and schedules the retry.
				if (forceRefresh == true)
					success = rs == ResponseStatus.Success;

				if (success)
				{
					this.allQuests = quests;
					this.countQuestsOpenAndToClaim = 0;
					foreach (IQuest quest in quests)
					{
						// Counts quests that need attention. For example, one Open quest, one
						// quest whose milestone is CompletedNotClaimed and one expired quest give
						// 2.
						if (quest.State == QuestState.Open || quest.Milestone.State == MilestoneState.CompletedNotClaimed)
						{
							this.countQuestsOpenAndToClaim++;
						}
						if (UnityEngine.Debug.isDebugBuild)
						{
							// Debug entry for milestones with a target above 20: it increments the
							// milestone's event by the full target count through
							// GPGEventsProvider.
							if (quest.Milestone.TargetCount > 20uL)
							{
								eventBus.Publish(new Jalbelio.Events.DebugChannel.AddDebugFunction()
								{
									name = "GPG/GPG[CO] " + quest.Name,
									function = () =>
									{
										// The increment runs when a
										// ProviderRequestAsync<GPGEventsProvider>, as published by
										// GPGEventsProvider.Init, reaches this listener.
										Jalbelio.Events.EventBus.Instance.AddListener<Jalbelio.Events.StickyChannel.ProviderRequestAsync<GPGEventsProvider>>(this, (Jalbelio.Events.StickyChannel.ProviderRequestAsync<GPGEventsProvider> ev) =>
										{
											ev.instance.IncrementEventLiveID(quest.Milestone.EventId, (int)quest.Milestone.TargetCount);
										});
									}
								});
							}
							this.Log("GPG", "Found quest: " + quest.Name +
								" Ends: " + quest.ExpirationTime +
								" State " + quest.State.ToString() +
								" Magic:" + RewardManager.GetQuantityFromGAGPayload(quest.Milestone, "magic") +
								" TouNCD:" + RewardManager.GetQuantityFromGAGPayload(quest.Milestone, "tournament") +
								" MHID:" + RewardManager.GetValueFromGAGPayload(quest.Milestone, "mhid"));
						}
					}
					Jalbelio.Events.EventBus.Instance.Publish(new GPGChannel.FetchQuests(allQuests, this));
				}
				else
				{
					Debug.LogError("FetchMatchingState failed " + rs);
					// Each failure schedules one more attempt 4 seconds later, through
					// RetryFetchAllQuests.
					Invoke("RetryFetchAllQuests", 4f);
					this.Log("GPG Quests", "FetchAllQuests retry ");
				}

				// Cleared in both branches, so the next Update can release the queued callbacks.
				fetchQuestsRunning = false;
			});
		}

		/// <summary>
		/// The retry of a failed fetch, by name for Invoke, which calls only methods without parameters.
		/// </summary>
		private void RetryFetchAllQuests()
		{
			this.FetchAllQuests(null, false);
		}
		#endregion

		/// <summary>
		/// Extra callbacks after Update loop has finished, for fetchs to complete
		/// </summary>
		private void Update()
		{
			if (FetchCallbacks.Count == 0)
			{
				return;
			}
			if (fetchQuestsRunning)
			{
				return;
			}
			// Copied and cleared before invoking, so a callback that starts a new fetch queues
			// into the emptied list rather than the one being iterated.
			List<Action<List<IQuest>>> cbCopy = new List<Action<List<IQuest>>>(FetchCallbacks);
			FetchCallbacks.Clear();
			foreach (Action<List<IQuest>> cb in cbCopy)
			{
				if (cb != null)
				{
					// A callback that throws is logged, and the remaining callbacks still run.
					try
					{
						cb.Invoke(allQuests);
					}
					catch (Exception ex)
					{
						Debug.LogException(ex);
					}
				}
			}
		}

	}

}
