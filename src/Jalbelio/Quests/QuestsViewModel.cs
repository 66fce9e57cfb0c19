/*
 * Shows up to three Google Play Games quests in pooled list items. Init finds the child
 * containers, receives the GPGQuestsManager through a sticky provider event and attaches the
 * currency balance prefab. AfterShow shows loading placeholders and schedules a fetch. A fetch
 * starts a timeout coroutine and asks the manager for all quests; the results are copied, pruned
 * and sorted, and are shown only after the icons of the shown quests have loaded. A timeout, a
 * failed icon load or an empty result releases the list items and reveals the no-quests container.
 * Release does the same cleanup and sets destroyed, so late callbacks are dropped.
 */
namespace Jalbelio.Quests
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;

	using Jalbelio.Base;
	using Jalbelio.Events;
	using Jalbelio.MHResources;

	using UnityEngine;
	using UnityEngine.UI;

	using GooglePlayGames.BasicApi.Quests;
	using Jalbelio.GPG;

	public class QuestsViewModel : MHBehaviour
	{
		const int maxQuestsToShow = 3;

		public GameObject balanceBlocker;

		/// <summary>
		/// Set when the fetch timeout fires and cleared at the start of each fetch. Once it is set,
		/// RefreshQuests ignores results and LoadViews stops waiting for icons.
		/// </summary>
		private bool timedOut = false;
		/// <summary>
		/// Set by Release and cleared by Init; RefreshQuests drops results that arrive after
		/// Release.
		/// </summary>
		private bool destroyed = false;
		private GPGQuestsManager questManager;
		private List<IQuest> allQuests;
		private List<IQuest> remoteQuests;
		private Transform listContainer; 
		private Transform noInternetContainer;

		private int daysToKeepFailedQuest = 1;
		private int timeoutDuration = 15;
		private GameObject uiLockOverlay;

		/// <summary>
		/// True from RefreshQuests until its coroutine finishes or fails to start.
		/// </summary>
		[HideInInspector]
		public bool uiLocked;

		/// <summary>
		/// Holds one pooled list item per shown slot, filled by InitViews. It is set to null after
		/// a timeout, a failed load or Release.
		/// </summary>
		private List<QuestListItemViewModel> questViews = new List<QuestListItemViewModel>();

		void Start () {
			base.Start ();

			InitViews ();
		}

		public void Init() {
			destroyed = false;
			listContainer = transform.FindChild ("QuestsListView");
			noInternetContainer = transform.FindChild ("NoQuestsAvailable");

			if (noInternetContainer != null) {
				noInternetContainer.gameObject.SetActive (false);
			}

			uiLockOverlay = transform.FindChild ("Overlay").gameObject;
			uiLockOverlay.SetActive (false);
			
			// The sticky provider event delivers the manager; until it arrives, FetchQuests does
			// nothing.
			eventBus.AddListener<StickyChannel.ProviderRequestAsync<GPGQuestsManager>> (this, (ev) => {
				questManager=ev.instance;
			});

			eventBus.Publish<SlotChannel.AttachPrefab>(new SlotChannel.AttachPrefab("CurrencyBalance", "BalanceHolderPrefab", "slot_balance", (go)=>{
				BalanceHolder balance = go.GetComponent<BalanceHolder>();
				if(balance != null){
					balance.AddComponentsInHolders(gameObject, null, true, this);
				} else {
					throw new UnityException("BalanceHolder prefab missing the BalanceHolder.cs!");
				}
			}, gameObject, false));

			eventBus.AddListener<ShopChannel.BalanceInfoBubbleOpened> (this, EnableBlocker);

		}

		/// <summary>
		/// balanceBlocker follows the balance info bubble: it is active while the bubble is open
		/// and inactive when it closes.
		/// </summary>
		void EnableBlocker(ShopChannel.BalanceInfoBubbleOpened e){
			if(balanceBlocker != null){
				balanceBlocker.SetActive (e.bubbleOpened);
			}
		}

		public void OnBlockerClick(){
			eventBus.Publish(new ShopChannel.ShopBlockerPressed());
		}

		/// <summary>
		/// LoadViews(false) puts every slot into its loading state, then the fetch runs after half
		/// a second.
		/// </summary>
		public void AfterShow() {
			StartCoroutine (LoadViews (false));
			FetchQuests (0.5f);
		}

		public void Release() {
			eventBus.RemoveAllListeners (this);
			if (questViews != null) {
				foreach (var view in questViews) {
					view.ReleaseObject ();
				}
			}
			questViews = null;
			destroyed = true;
		}

		#region Fetching quests
		public void FetchQuests(float delay = 0f) {
			if (questManager == null) {
				return;
			}
			StartCoroutine (FetchQuestDelayed (delay));
		}

		private IEnumerator FetchQuestDelayed(float delay = 1f) {
			yield return new WaitForSeconds (delay);
			timedOut = false;

			// Started by name so that LoadViews can cancel it with
			// StopCoroutine("FetchQuestsTimeout") once the icons are in. A null quest list is
			// ignored and left to this timeout.
			StartCoroutine ("FetchQuestsTimeout");
			questManager.FetchAllQuests (delegate(List<IQuest> quests) {
				if (quests != null) {
					RefreshQuests(quests, true);
				}
			}, false);
		}

		private IEnumerator FetchQuestsTimeout() {
			yield return new WaitForSeconds (timeoutDuration);
			this.Log("Quest fetching timed out!");
			timedOut = true;
			eventBus.Publish(new GPGChannel.QuestsConnectionTimeOut());
			
			// Clearing questViews here also makes LoadViews skip its final attach loop.
			if (questViews != null) {
				foreach (var view in questViews) {
					view.ReleaseObject();
				}
			}
			questViews = null;

			if (noInternetContainer != null) {
				noInternetContainer.gameObject.SetActive (true);
			}
		}

		/// <summary>
		/// The UI lock is released on every path: by the coroutine when it ends, or here when the
		/// object is inactive or starting the coroutine throws.
		/// </summary>
		private void RefreshQuests(List<IQuest> quests, bool fromRemote = true){
			if (destroyed) {
				return;
			}

			if (timedOut) {
				return;
			}

			LockUI ();
			try{
				if (null != this.gameObject && this.gameObject.activeSelf) {
					StartCoroutine(RefreshQuestsCoroutine(quests, fromRemote));
				} else {
					Logger.Warn("QuestViewModal trying to start coroutine on object that is already destroyed! ");
					UnlockUI();
				}
			}catch(Exception e){
				Logger.Warn("QuestViewModal trying to start coroutine on object that is already destroyed! " + e.Message);
				UnlockUI ();
				return;
			}
		}

		private IEnumerator RefreshQuestsCoroutine(List<IQuest> quests, bool fromRemote = true) {
			ClearCurrentQuests ();
			CopyQuestsForSorting (quests);
			yield return StartCoroutine(LoadViews (fromRemote));
			UnlockUI ();
		}

		/// <summary>
		/// Copies into a new list so pruning and sorting leave the caller's list untouched. A null
		/// list leaves allQuests null, which LoadViews treats as no quests.
		/// </summary>
		private void CopyQuestsForSorting(List<IQuest> quests) {
			if (quests == null) {
				return;
			}
			IQuest[] questArray = new IQuest[quests.Count];
			quests.CopyTo (questArray);
			allQuests = new List<IQuest> (questArray);

			QuestSorter.PruneQuests (allQuests, daysToKeepFailedQuest);
			QuestSorter.SortQuests (allQuests);
		}
		#endregion
		#region Loading and showing quest views
		private void ClearCurrentQuests() {
			allQuests = null;
			for (int i = 0; i < questViews.Count; i++) { 
				questViews [i].ShowLoading (i);
			}
		}

		/// <summary>
		/// Spawns maxQuestsToShow list items under listContainer; later calls return as soon as the
		/// list has items.
		/// </summary>
		private void InitViews() {
			if (questViews != null && questViews.Count > 0) {
				return;
			}
			for (int i = 0; i < maxQuestsToShow; i++) {
				GameObject view = PoolManager.SpawnObject (Jalbelio.MHResources.ResourceLoader.LoadPrefab ("Quests", "quest_list_item", null));
				view.transform.SetParent (listContainer);
				GameObjectHelper.ResetLocalPositionScaleRotation (view, false);
				QuestListItemViewModel listItemView = view.GetComponent<QuestListItemViewModel> ();
				questViews.Add (listItemView);
			}
		}

		/// <summary>
		/// With fromRemote false it only sets each slot to loading; with true it first waits for
		/// icons and may abort.
		/// </summary>
		private IEnumerator LoadViews(bool fromRemote = true) {
			InitViews ();

			if (fromRemote) {
				bool failed = false;
				if (allQuests == null || allQuests.Count == 0) {
					this.Log ("Showing quest unavilable because no quests returned!");
					failed = true;
				} else {
					// Counts loaded icons, and shown quests that have none to load. The wait below
					// needs one per shown quest, e.g. 5 quests means waiting for 3.
					int callSuccess = 0;
					// Each iteration yields one frame, and an error reported by an earlier load
					// stops further requests.
					for (int i = 0; i < Mathf.Min(allQuests.Count, maxQuestsToShow); i++) {
						if (failed) {
							break;
						}
						if (!string.IsNullOrEmpty (allQuests [i].IconUrl)) {
							this.Log ("Getting quest image from " + allQuests [i].IconUrl);
							LeanLoader.load (allQuests [i].IconUrl, new LLOptions ()
							                 .setUseCache (true)
							                 .setOnError (delegate(string error) {
								if (!failed) {
									failed = true;
								}
							}).setOnLoad (delegate(Texture2D tex) {
								if (!failed) {
									callSuccess++;
								}
							}));
						} else {
							Logger.Warn ("Quest " + allQuests [i].Name + " has no image!");
							callSuccess++;
						}
						yield return true;
					}

					// Polls every 0.2 s until every shown quest is counted, the timeout fires, or
					// a load error arrives. An error publishes the same QuestsConnectionTimeOut
					// event as the timeout.
					while (callSuccess < Mathf.Min(allQuests.Count, maxQuestsToShow)) {
						if (timedOut) {
							break;
						}
						if (failed) {
							this.Log ("Showing quest unavilable because cant get quest icon!");
							eventBus.Publish (new GPGChannel.QuestsConnectionTimeOut ());
							break;
						}
						yield return new WaitForSeconds (0.2f);
					}

					StopCoroutine ("FetchQuestsTimeout");
					if (!failed) {
						this.Log ("Finished downloading quest images, show quests!");
					}
				}

				// A timeout has already done this cleanup, so only an empty result or an icon
				// error reaches it.
				if (failed && !timedOut) {
					if (noInternetContainer != null) {
						noInternetContainer.gameObject.SetActive (true);
					}
					if (questViews != null) {
						foreach (var view in questViews) {
							view.ReleaseObject ();
						}
					}
					questViews = null;
					yield break;
				}
			}


			// Slots beyond the result get a null quest: with 2 quests, slots 0 and 1 get quests
			// and slot 2 gets null.
			for (int i = 0; i < maxQuestsToShow; i++) {
				if (questViews != null && questViews[i] != null) {
					if (!fromRemote) {
						questViews[i].ShowLoading(i);
					} else {
						if (allQuests != null && i < allQuests.Count) {
							questViews[i].AttachQuest(questManager, allQuests[i], i, false);
						} else {
							questViews[i].AttachQuest(questManager, null, i, false);
						}
					}
				}
				yield return true;
			}
		}

		
		public void LockUI() {
			uiLocked = true;
		}
		
		public void UnlockUI() {
			uiLocked = false;
		}

		public void ShowLoadingAll() {
			StartCoroutine(LoadViews(false));
		}

		#endregion

		void OnDestroy() {
			eventBus.RemoveAllListeners (this);
		}
	}
}
