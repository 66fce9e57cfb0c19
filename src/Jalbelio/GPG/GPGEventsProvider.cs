/*
 * Forwards tracking log events to Play Games event counters once both the GPGManager provider
 * event and a login have arrived. Each arrival stores its half and calls Init, which goes on only
 * when both are known. Init loads the local-to-live ID map from the events_id_list resource,
 * fetches the live event list, starts listening to TrackingChannel.LogEvent and publishes itself
 * as a provider. A log event becomes a local event name through actionToEventID, then a live ID
 * through the loaded map, and that counter is incremented on the platform.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using Jalbelio;
using Jalbelio.Base;
using Jalbelio.GPG;
using AlraVex;
using System.Collections.Generic;
using Jalbelio.Events;
using UnityEngine;
using Jalbelio.Navigation;

namespace Jalbelio.GPG
{
	[DisallowMultipleComponent]
	public class GPGEventsProvider : MHBehaviour
	{
		private void Start()
		{
			base.Start();
			this.Log("GPG Events", "started ");
			Jalbelio.Events.EventBus.Instance.AddListener<Jalbelio.Events.StickyChannel.ProviderRequestAsync<GPGManager>>(this, AtGPGManager);
			Jalbelio.Events.EventBus.Instance.AddListener<GPGChannel.Login>(this, AtLogin);
		}
		protected void AtGPGManager(Jalbelio.Events.StickyChannel.ProviderRequestAsync<GPGManager> ev)
		{
			this.gpg = ev.instance;
			this.Init();
		}

		protected void AtLogin(GPGChannel.Login ev)
		{
			this.localUser = ev.user;
			this.Init();
		}

		protected void AtLoggedEvent(Jalbelio.Events.TrackingChannel.LogEvent e)
		{
			// Log events are dropped until the stored user is signed in.
			if (this.localUser == null || !this.localUser.authenticated)
			{
				return;
			}
			foreach (string trackingKey in this.actionToEventID.Keys)
			{
				string localEventId = this.actionToEventID[trackingKey];
				// A key matches as category|action, category|label or category|action|label. For
				// example, category Quest, action Condition and label 150p match only the
				// three-part key and increment "150 points round". The loop stops at the first
				// match, so one log event increments at most one counter.
				if (trackingKey == e.category + "|" + e.action || trackingKey == e.category + "|" + e.label || trackingKey == e.category + "|" + e.action + "|" + e.label)
				{
					// A value of zero or below still counts once: value 0 gives 1, and value 5
					// gives 5.
					this.IncrementEvent(localEventId, (int)Mathf.Max(1f, (float)e.value));
					break;
				}
			}
		}

		public void IncrementEventLiveID(string liveID, int quantity)
		{
			// Reverse lookup over the local-to-live map: the first local ID mapped to this live ID
			// is incremented, and a live ID that has no mapping throws.
			foreach (string localID in this.localToGAGID.Keys)
			{
				string mappedLiveID = this.localToGAGID[localID];
				if (mappedLiveID == liveID)
				{
					this.IncrementEvent(localID, quantity);
					return;
				}
			}
			throw new UnityException("Invalid liveID" + liveID);
		}

		public void IncrementEvent(string localID, int quantity)
		{
			this.Log("GPG Events", "IncrementEvent " + localID);
			// In the editor only the log line above runs, and the platform is not called.
			if (Application.isEditor)
			{
				return;
			}
			string liveID;
			// If the ID is absent, TryGetValue leaves liveID null, so the increment is skipped with
			// a warning.
			this.localToGAGID.TryGetValue(localID, out liveID);
			if (liveID == null || liveID.Length == 0)
			{
				Logger.Warn("Skipping GPGS event increment because no liveId in config " + localID);
				return;
			}
			PlayGamesPlatform.Instance.Events.IncrementEvent(liveID, (uint)quantity);
			// With logging on, the counter is read back from the network after the increment so
			// its new value can be logged.
			if (this.enabledLogging)
			{
				PlayGamesPlatform.Instance.Events.FetchEvent(DataSource.ReadNetworkOnly, liveID, delegate (ResponseStatus rs, IEvent ev)
				{
					// A failed fetch brings no event to log.
					if (rs != ResponseStatus.Success && rs != ResponseStatus.SuccessWithStale)
					{
						return;
					}
					Debug.Log("GPG Events + IncrementEvent (after)" + localID + "=" + ev.CurrentCount);
				});
			}
		}

		protected void Init()
		{
			// Both handlers call Init, so whichever of the manager event and the login comes
			// second does the work.
			if (this.localUser == null || this.gpg == null)
			{
				return;
			}
			StringPairList stringPairList = Jalbelio.MHResources.ResourceLoader.Load<StringPairList>(new FeatureSkinElementSlugs("SplashScreenLoader", "events_id_list", null));

			if (stringPairList == null)
			{
				Debug.LogError("Cannot find events_id_list (GPGS events ids) in build");
				return;
			}
			// The map goes from the local names used as actionToEventID's values to live platform
			// IDs. IncrementEvent skips a local name whose live ID is empty or missing.
			this.localToGAGID = stringPairList.GetAsDictionary();
			this.GetLiveEvents(false);
			Jalbelio.Events.EventBus.Instance.AddListener<Jalbelio.Events.TrackingChannel.LogEvent>(this, AtLoggedEvent);
			// Published so that GPGQuestsManager's debug functions can reach this provider to
			// increment events.
			Jalbelio.Events.EventBus.Instance.Publish(new Jalbelio.Events.StickyChannel.ProviderRequestAsync<GPGEventsProvider>(this));
		}

		protected void GetLiveEvents(bool forceRefresh = false)
		{
			this.Log("GPG Events", "GetLiveEvents");
			PlayGamesPlatform.Instance.Events.FetchAllEvents(forceRefresh ? DataSource.ReadNetworkOnly : DataSource.ReadCacheOrNetwork, delegate (ResponseStatus rs, List<IEvent> events)
			{
				if (rs == ResponseStatus.Success || rs == ResponseStatus.SuccessWithStale)
				{
					this.consoleEvents = events;
					return;
				}
				Debug.LogError("FetchAllEvents returned " + rs.ToString());
			});
		}

		protected Dictionary<string, string> localToGAGID;

		protected List<IEvent> consoleEvents;

		/// <summary>
		/// Keys are category|action or category|action|label strings from tracking, and values are
		/// local event names. Several keys can share one name.
		/// </summary>
		protected Dictionary<string, string> actionToEventID = new Dictionary<string, string>
		{
			{
				"Game|Win 4k|Round 3",
				"Tournament won"
			},
			{
				"Game|Win points|Round 3",
				"Tournament won"
			},
			{
				"Game|TWin 4k",
				"Round won"
			},
			{
				"Game|Win points",
				"Round won"
			},
			{
				"Quest|Condition|4k all rounds",
				"12 kings tournament"
			},
			{
				"Quest|Condition|150p",
				"150 points round"
			},
			{
				"Quest|Condition|154p",
				"154 points round"
			},
			{
				"Quest|Condition|150p r3",
				"150 points round 3"
			},
			{
				"Quest|Condition|154p r3",
				"154 points round 3"
			},
			{
				"Quest|Condition|Win magic round",
				"Use magic win round"
			},
			{
				"Quest|Condition|Draw win",
				"Rematch won"
			},
			{
				"Quest|Condition|Foundation cards",
				"Cards sent to foundation"
			},
			{
				"Magic|Magic",
				"Magic used"
			},
			{
				"Quest|Condition|First undo in round",
				"First undo in round"
			},
            {
                "Quest|Rewarded",
                "Quest completed"
            }
        };

		protected PlayGamesLocalUser localUser;

		protected GPGManager gpg;
	}
}
