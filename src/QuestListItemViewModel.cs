/*
 * Shows one quest as a pooled list row made of several child slides. Only one slide is active at a
 * time. InitComponents maps child slides to quest states by name, plus the NoQuest and Loading
 * slides. ShowLoading and AttachQuest hide every slide and then show one. When a quest has an icon
 * URL, the icon is downloaded first, and the load callbacks go on to ActivateCorrectSlide. That
 * method fills the slide for the quest's state with progress, reward and a button handler. Accept
 * and Claim lock the parent view's UI, call GPGQuestsManager, and on success refresh the whole
 * list after half a second. ReleaseObject resets the row and returns it to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Quests;
using System;
using Jalbelio.Currencies;
using Jalbelio.Events;
using Jalbelio.GPG;
using Jalbelio.MHResources;
using UnityEngine.UI;

public class QuestListItemViewModel : Jalbelio.Base.MHBehaviour, IPoolRelease {

	/// <summary>
	/// These keys are passed to Language.Get for the button, timer and reward labels.
	/// </summary>
	private string getLocalizationKey = "GET_TEXT";
	private string playLocalizationKey = "GAME_MAIN_MENU_PLAY";
	private string acceptLocalizationKey = "ACCEPT_BUTTON";
	private string timeRemainingLocalizationKey = "TIME_REMAINING";
	private string timeHasRunOutLocalizationKey = "TIME_HAS_RUN_OUT";
	private string opensInLocalizationKey = "OPENS_IN";
	private string rewardLocalizationKey = "QUEST_REWARD";

	/// <summary>
	/// Floor for the progress bar, so 0 of 10 shows 0.034 instead of an empty bar.
	/// </summary>
	private const float minProgressValue = 0.034f;

	/// <summary>
	/// Set in ActivateCorrectSlide from the chosen reward and read by Claim to pick which currency
	/// event to publish.
	/// </summary>
	private CurrencyName currencyName;

	private GPGQuestsManager questManager;
	private IQuest quest;
	private Jalbelio.Quests.QuestsViewModel questViewModel;
	private Jalbelio.Quests.QuestsViewModal questModal;

	/// <summary>
	/// Filled once in InitComponents by matching slide object names to QuestState names.
	/// </summary>
	private Dictionary<QuestState, QuestListItemSlideViewModel> slides = new Dictionary<QuestState, QuestListItemSlideViewModel>();

	public Color colorEven;
	public Color colorOdd;
	/// <summary>
	/// Set only by ShowLoading from the order's parity. ActivateCorrectSlide colours quest slides
	/// with it, while the loading and no-quest slides of an attach use the colour worked out there.
	/// </summary>
	private Color actualColor;

	public Sprite magicReward;
	public Sprite twcReward;
	public Sprite diamondReward;

	/// <summary>
	/// Starts as the blank 512x512 texture made in InitComponents and is replaced by the downloaded
	/// icon.
	/// </summary>
	private Texture2D questIconTexture;
	private Sprite questIconSprite;

	private QuestListItemSlideViewModel[] allSlides;

	private QuestListItemSlideViewModel loadingSlide;
	private QuestListItemSlideViewModel noQuestSlide;
	private QuestListItemSlideViewModel currentSlide;

	/// <summary>
	/// Keeps ReleaseObject from returning the row to the pool twice, and is cleared by each
	/// ShowLoading and AttachQuest.
	/// </summary>
	private bool released = false;
	/// <summary>
	/// Lets InitComponents run once, whether Start or an earlier ShowLoading or AttachQuest calls
	/// it first.
	/// </summary>
	private bool init = false;
	private bool attachRunning = false;

	void Start() {
		base.Start();

		InitComponents();
	}

	private void InitComponents() {
		if (init) {
			return;
		}
		init = true;
		
		// Passing true also finds inactive slides, which matters because slides are kept
		// deactivated until used.
		allSlides = GetComponentsInChildren<QuestListItemSlideViewModel>(true);
		
		foreach (QuestListItemSlideViewModel slide in allSlides) {
			bool slideRegistered = false;
			// The match ignores case, so a slide named "accepted" maps to QuestState.Accepted.
			// Dictionary.Add throws if two slides match the same state.
			foreach(QuestState state in Enum.GetValues(typeof(QuestState))) {
				if (slide.name.ToLower() == state.ToString().ToLower()) {
					slides.Add(state, slide);
					slideRegistered = true;
				}
			}
			// NoQuest and Loading are matched with exact case.
			if (!slideRegistered) {
				if (slide.name == "NoQuest") {
					noQuestSlide = slide;
				}
				if (slide.name == "Loading") {
					loadingSlide = slide;
				}
			}
		}

		questIconTexture = new Texture2D(512, 512, TextureFormat.ARGB32, false);
	}

	public void ShowLoading(int order) {
		released = false;
		
		InitComponents();
		
		foreach (QuestListItemSlideViewModel slide in allSlides) {
			slide.StopTimer();
			slide.gameObject.SetActive(false);
		}
		
		// Order 4 takes colorEven and order 5 takes colorOdd, which alternates the row colours.
		if (order % 2 == 0) {
			actualColor = colorEven;
		} else {
			actualColor = colorOdd;
		}
		loadingSlide.gameObject.SetActive(true);
		loadingSlide.UpdateUI(actualColor, true);
		currentSlide = loadingSlide;
	}

	public void AttachQuest(GPGQuestsManager manager, IQuest q, int order, bool loading) {
		questManager = manager;

		released = false;

		InitComponents();

		foreach (QuestListItemSlideViewModel slide in allSlides) {
			slide.StopTimer();
			slide.gameObject.SetActive(false);
		}

		// Looked up again on each attach, because Reset clears questViewModel.
		questViewModel = transform.GetComponentInParent<Jalbelio.Quests.QuestsViewModel>();
		questModal = transform.GetComponentInParent<Jalbelio.Quests.QuestsViewModal>();

		// The flag is cleared once the attach shows its slide (for a quest, at the end of
		// ActivateCorrectSlide) and in Reset. While it is set, a new attach is logged and dropped.
		if (!attachRunning) {
			attachRunning = true;
			AttachQuestCoroutine(q, order, loading);
		} else {
			Logger.Warn("Attaching new quest , but old attach still running!");
		}
	}

	private void AttachQuestCoroutine(IQuest q, int order, bool loading) {
		Color color;
		if (order % 2 == 0) {
			color = colorEven;
		} else {
			color = colorOdd;
		}

		// In loading mode only the loading slide appears, and the quest is not stored.
		if (loading) {
			loadingSlide.gameObject.SetActive(true);
			loadingSlide.UpdateUI(color, true);
			currentSlide = loadingSlide;
			attachRunning = false;
			return;
		}

		// A missing quest or milestone shows the NoQuest slide, because ActivateCorrectSlide needs
		// the milestone.
		if (q == null || q.Milestone == null) {
			noQuestSlide.gameObject.SetActive(true);
			noQuestSlide.UpdateUI(color, false);
			currentSlide = noQuestSlide;
			attachRunning = false;
			return;
		}

		quest = q;

		if (!string.IsNullOrEmpty(quest.IconUrl)) {
			loadingSlide.gameObject.SetActive(true);
			loadingSlide.UpdateUI(color, true);
			// The loading slide stays visible until one of the callbacks hides it and calls
			// ActivateCorrectSlide, which then clears attachRunning.
			LeanLoader.load(quest.IconUrl, new LLOptions().setUseCache(true).setOnLoad(ShowQuestWithImage).setOnError(ShowQuestWithoutImage));
		} else {
			loadingSlide.gameObject.SetActive(false);
			ActivateCorrectSlide();
		}
	}

	private void ShowQuestWithoutImage(string error) {
		Logger.Warn("Could not download quest icon " + error);
		// This event is published for every failed download, even when the row has already been
		// released.
		eventBus.Publish(new GPGChannel.QuestsShowDefaultIcon());
		// As in ShowQuestWithImage, a row that went back to the pool shows nothing.
		if (quest == null) {
			return;
		}
		loadingSlide.gameObject.SetActive(false);
		ActivateCorrectSlide();
	}

	private void ShowQuestWithImage(Texture2D tex) {
		if (quest == null) {
			return;
		}
		
		loadingSlide.gameObject.SetActive(false);

		// The previous sprite was made here, so it goes. A row with no sprite yet may still hold
		// the blank texture of InitComponents, which goes too; a downloaded texture is the
		// loader's cached one and stays.
		if (questIconSprite != null) {
			Destroy(questIconSprite);
		} else if (questIconTexture != null) {
			Destroy(questIconTexture);
		}
		questIconTexture = tex;
		questIconSprite = UnityEngine.Sprite.Create(questIconTexture, new Rect(0, 0, questIconTexture.width, questIconTexture.height), new Vector2(0.5f, 0.5f));

		ActivateCorrectSlide();
	}

	private void ActivateCorrectSlide() {

		// Progress is current over target, so 3 of 10 gives 0.3.
		float progress = (float)(quest.Milestone.CurrentCount) / (float)(quest.Milestone.TargetCount);
		progress = Mathf.Max(minProgressValue, progress);

		int magicAmount = AlraVex.RewardManager.GetQuantityFromGAGPayload(quest.Milestone, "magic");
		int tournamentsAmount = AlraVex.RewardManager.GetQuantityFromGAGPayload(quest.Milestone, "tournament");
		int diamondAmount = AlraVex.RewardManager.GetQuantityFromGAGPayload(quest.Milestone, "diamond");
		// The largest of the three amounts decides the reward, and 0 when none is set.
		int rewardAmount = Mathf.Max(new int[] {0, magicAmount, tournamentsAmount, diamondAmount});

		Dictionary<string, string> vars = new Dictionary<string, string> {{"value", rewardAmount.ToString()}};
		string rewardText = Language.Get(rewardLocalizationKey, vars);

		Sprite reward;
		// Ties go to magic first, then diamonds, so all-zero amounts show the magic sprite.
		if (rewardAmount == magicAmount) {
			currencyName = CurrencyName.Magic;
			reward = magicReward;
		} else if (rewardAmount == diamondAmount) {
			currencyName = CurrencyName.Diamonds;
			reward = diamondReward;
		} else {
			currencyName = CurrencyName.TournamentWithoutCooldown;
			reward = twcReward;

		}

		// Accepted and Open rows count down to expiration with Play or Accept, and Completed rows
		// offer Claim without a timer. Expired and Failed rows show the ran-out text with no
		// button, and Upcoming rows count down to the start time.
		switch (quest.State) {
		case QuestState.Accepted:
			slides[quest.State].gameObject.SetActive(true);
			slides[quest.State].UpdateUI(actualColor, 
			                         		quest.Name, 
			                         		quest.Description, 
			                         		questIconSprite, 
			                         		Language.Get(playLocalizationKey), 
			                         		Play, 
			                         		progress, 
			                         		Language.Get(timeRemainingLocalizationKey), 
			                         		quest.ExpirationTime,
											rewardText,
											reward);
			break;
		case QuestState.Completed:
			slides[quest.State].gameObject.SetActive(true);
			slides[quest.State].UpdateUI(actualColor, 
			                         		quest.Name, 
			                         		quest.Description, 
			                         		questIconSprite, 
			                         		Language.Get(getLocalizationKey), 
			                         		Claim, 
			                        		progress, 
			                         		string.Empty, 
			                         		null, 
											rewardText,
											reward);
			break;
		case QuestState.Expired:
			slides[quest.State].gameObject.SetActive(true);
			slides[quest.State].UpdateUI(actualColor, 
			                         		quest.Name, 
			                         		quest.Description, 
			                         		questIconSprite, 
			                         		string.Empty, 
			                         		null, 
			                        		progress, 
			                         		Language.Get(timeHasRunOutLocalizationKey), 
			                         		null, 
											rewardText,
											reward);
			break;
		case QuestState.Failed:
			slides[quest.State].gameObject.SetActive(true);
			slides[quest.State].UpdateUI(actualColor, 
			                         		quest.Name, 
			                         		quest.Description, 
			                         		questIconSprite, 
			                         		string.Empty, 
			                         		null, 
			                        		progress, 
			                         		Language.Get(timeHasRunOutLocalizationKey),
			                         		null, 
											rewardText,
											reward);
			break;
		case QuestState.Open:
			slides[quest.State].gameObject.SetActive(true);
			slides[quest.State].UpdateUI(actualColor, 
			                         		quest.Name, 
			                         		quest.Description, 
			                         		questIconSprite, 
			                         		Language.Get(acceptLocalizationKey), 
			                         		Accept, 
			                        		progress, 
			                         		Language.Get(timeRemainingLocalizationKey), 
			                         		quest.ExpirationTime, 
											rewardText,
											reward);

			break;
		case QuestState.Upcoming:
			slides[quest.State].gameObject.SetActive(true);
			slides[quest.State].UpdateUI(actualColor, 
			                         		quest.Name, 
			                         		quest.Description, 
			                         		questIconSprite, 
			                         		string.Empty, 
			                         		null, 
			                        		progress, 
			                         		Language.Get(opensInLocalizationKey), 
			                         		quest.StartTime, 
											rewardText,
											reward);
			break;
		}

		currentSlide = slides[quest.State];

		// The attach ends here, so a later AttachQuest is accepted again.
		attachRunning = false;
	}

	private void Accept() {
		// The lock is shared through the parent view, so while any row's request runs, taps on
		// every row are ignored.
		if (questViewModel.uiLocked) {
			return;
		}
		
		if (quest == null) {
			return;
		}
		LockUI();
		ShowButtonLoading();
		// On success, the lock and button loader stay until the delayed refresh removes them; on
		// failure they are undone at once.
		questManager.AcceptQuest(quest, result =>
		                        {
			if (result) {
				RefreshQuestsWithDelay();
			} else {
				HideButtonLoading();
				UnlockUI();

			}
		});

	}

	private void Claim() {
		if (questViewModel.uiLocked) {
			return;
		}
		
		if (quest == null) {
			return;
		}
		LockUI();
		ShowButtonLoading();
		questManager.ClaimMilestone(quest.Milestone, result =>
		                            {
			if (result) {

				// Only tournament and magic rewards publish a currency-pack event, at this row's
				// position; diamonds publish none here.
				switch(currencyName) {
					case CurrencyName.TournamentWithoutCooldown:
					EventBus.Instance.Publish(new ShopChannel.CurrencyPackReceived<Currency.TournamentWithoutCooldown>(transform.position));
					break;
					case CurrencyName.Magic:
					EventBus.Instance.Publish(new ShopChannel.CurrencyPackReceived<Currency.Magic>(transform.position));
					break;
				}
				RefreshQuestsWithDelay();
			} else {
				HideButtonLoading();
				UnlockUI();
			}
		});
	}

	private void Play() {
		if (questViewModel.uiLocked) {
			return;
		}
		
		EventBus.Instance.Publish(
			new TournamentChannel.TournamentOriginChanged(TournamentStartOrigin.GPGQuest)
			);
		// Finish leaves closedByClick false, so the navigation stack is not reset on this exit.
		questModal.Finish();
	}

	private void Reset() {
		attachRunning = false;
		
		quest = null;
		currentSlide = null;
		questViewModel = null;
		// Dropped without being destroyed. With the sprite also null, the next ShowQuestWithImage
		// destroys nothing before taking its new texture.
		questIconTexture = null;
		if (questIconSprite != null) {
			Destroy(questIconSprite);
		}
		questIconSprite = null;
		
		foreach (QuestListItemSlideViewModel slide in allSlides) {
			slide.HideButtonLoader();
			slide.StopTimer();
			slide.gameObject.SetActive(false);
		}
	}

	public void ReleaseObject() {
		// Reset runs on every call, but the pool release happens only once until the row is
		// attached again.
		Reset();
		if (!released) {
			released = true;
			PoolManager.ReleaseObject(gameObject);
		}
	}

	private void LockUI() {
		if (questViewModel != null) {
			questViewModel.LockUI();
		}
	}
	
	private void UnlockUI() {
		if (questViewModel != null) {
			questViewModel.UnlockUI();
		}
	}

	private void ShowButtonLoading() {
		if (currentSlide != null) {
			currentSlide.ShowButtonLoader();
		}
	}

	private void HideButtonLoading() {
		if (currentSlide != null) {
			currentSlide.HideButtonLoader();
		}
	}

	private void RefreshQuestsWithDelay() {
		StartCoroutine(RefreshQuestsWithDelayCoroutine());
	}

	private IEnumerator RefreshQuestsWithDelayCoroutine() {
		// The half-second wait comes before the lock is lifted and the list is reloaded.
		yield return new WaitForSeconds(0.5f);

		UnlockUI();
		HideButtonLoading();

		// A row already reset has no view model, so only the unlock and loader calls above take
		// effect.
		if (questViewModel != null) {
			questViewModel.ShowLoadingAll();
			questViewModel.FetchQuests(0f);
		}
	}
}
