using UnityEngine;
using System.Collections.Generic;
using Jalbelio.Base;
using Jalbelio.Events;
using DRADAFEN;
using CrossPromo;
using AlraVex;
using DG.Tweening;
using Jalbelio.UI;
using Jalbelio.Diamonds;
using Jalbelio.PiggyBank;
using Jalbelio.Framework.FTUE;
using Jalbelio.FTUE;
using Jalbelio.Quests;
using Jalbelio.Services;
using Jalbelio.GPG;
using Jalbelio.AdsFree;
using Jalbelio.CIL;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Analytics;
using Jalbelio.Tween;
using Jalbelio.Navigation;
using Jalbelio.Modals;
using Jalbelio.Currencies;
using Jalbelio.Currencies.Converters;
using Jalbelio.Interactables;
using UnityEngine.Assertions;
using Rewards = Jalbelio.Currencies.Rewards;
using FacebookChannel = Jalbelio.Events.FacebookChannel;
using Jalbelio.Utils;

public class TrackingManager : MHModel {

	// Models
	protected BaseTournamentManager tournamentManager;
	protected IShopManager shopManager;
	protected StatsManager statsManager;
	protected IEventBus solitaireBoardBus;
	protected IEventBus endGameBus;

	// Info for IAP track
	protected bool isGameRunning = false;
	PayingStatus userStatusAtStartPurchase;
	private bool isWithMissout = false;
	protected UserManager userManager;
	protected MagicManager magicManager;
	protected DiamondsManager diamondsManager;
	protected PiggyBankManager piggyBankManager;
	protected FtueStorageDefaultMobile ftueManager;
	protected ConverterPiggyToDiamondsMHModule converterPiggyToDiamondsModule;

	private TournamentStartOrigin tournamentStartOrigin;

    //Tournament Tracking
	protected TournamentTracking tournamentTracking;

	protected int ftueLastSlideTracked = -1;

	protected ModalViewModel topModal;

	public TrackingManager () {

		// Listen to providers
		EventBus.Instance.AddListener <StickyChannel.ProviderRequestAsync<BaseTournamentManager>> (
			this, delegate(StickyChannel.ProviderRequestAsync<BaseTournamentManager> ev) {
				tournamentManager = ev.instance;
			}
		);

		EventBus.Instance.AddListener <StickyChannel.ProviderRequestAsync<UserManager>> (
			this, delegate(StickyChannel.ProviderRequestAsync<UserManager> ev) {
				userManager = ev.instance;
			}
		);

		EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<StatsManager>>(
			this, delegate(StickyChannel.ProviderRequestAsync<StatsManager> ev) {
				statsManager = ev.instance;
			}
		);

		EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<IShopManager>> (
			this, delegate(StickyChannel.ProviderRequestAsync<IShopManager> ev) {
				shopManager = ev.instance;
			}
		);

		EventBus.Instance.AddListener <StickyChannel.ProviderRequestAsync<MagicManager>> (
			this, delegate(StickyChannel.ProviderRequestAsync<MagicManager> ev) {
				magicManager = ev.instance;
			}
		);

		EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<Jalbelio.Framework.FTUE.IFtueStorage>>(
			this, delegate(StickyChannel.ProviderRequestAsync<Jalbelio.Framework.FTUE.IFtueStorage> ev) {
				ftueManager = (FtueStorageDefaultMobile) ev.instance;
			}
		);

		EventBus.Instance.AddListener <StickyChannel.ProviderRequestAsync<DiamondsManager>> (
			this, delegate(StickyChannel.ProviderRequestAsync<DiamondsManager> ev) {
				diamondsManager = ev.instance;
			}
		);
        
		EventBus.Instance.AddListener <StickyChannel.ProviderRequestAsync<PiggyBankManager>> (
			this, delegate(StickyChannel.ProviderRequestAsync<PiggyBankManager> ev) {
				piggyBankManager = ev.instance;
			}
		);

		AttachListeners ();
	}

	#region Listeners

	protected virtual void AttachListeners() {

		EventBus.Instance.AddListener<GameChannel.StartGame>(this, AtStartGame);
		EventBus.Instance.AddListener<GameChannel.StopGame>(this, AtStopGame);
		EventBus.Instance.AddListener<TournamentChannel.TournamentStarted>(this, AtTournamentStarted);
		EventBus.Instance.AddListener<TournamentChannel.TournamentEnded>(this, AtTournamentEnded);
		EventBus.Instance.AddListener<NavigationChannelTournament.TournamentRoundStart>(this, AtTournamentRoundStart);
		EventBus.Instance.AddListener<NavigationChannelTournament.TournamentRoundEnd>(this, AtTournamentRoundEnd);
		EventBus.Instance.AddListener<CurrenciesChannel.CurrencyQuantityHasBeenUpdated<Currency.Magic>> (this, AtMagicQuantityUpdate);
		EventBus.Instance.AddListener<CurrenciesChannel.CurrencyQuantityHasBeenUpdated<Currency.Diamonds>> (this, AtDiamondsQuantityUpdate);
		EventBus.Instance.AddListener<ShopChannel.ShopModalOpened>(this, AtShopOpened);
		EventBus.Instance.AddListener<ShopChannel.ShopModalFinished>(this, AtShopClosed);
		EventBus.Instance.AddListener<ShopChannel.ConvertDuringRoundOpened> (this, AtConvertDuringRoundOpened);
		EventBus.Instance.AddListener<ShopChannel.ConvertDuringRoundFinished>(this, AtConvertDuringRoundClosed);
		EventBus.Instance.AddListener<IAPChannel.PurchaseStart>(this, AtPurchaseStart);
		EventBus.Instance.AddListener<IAPChannel.PurchaseEnd>(this, AtPurchaseEnd);
		EventBus.Instance.AddListener<FacebookChannel.SessionStart>(this, AtSessionStart);
		EventBus.Instance.AddListener<XPromoChannel.LogEvent>(this, AtXpromoLogEvent);
		EventBus.Instance.AddListener<XPromoChannel.XpromoInstallFromOtherSource> (this, AtXpromoInstallFromDifferentSource);
		EventBus.Instance.AddListener<NavigationChannelTournament.RateUsTracking>(this, AtRateUsTrackingEvent);
		EventBus.Instance.AddListener<NavigationChannelTournament.FTUETracking>(this, AtFTUETrackingEvent);
		EventBus.Instance.AddListener<CurrenciesChannel.RewardWasClaimed<Rewards.FreeMagicCooldown>>(this, AtDailyFreeMagicClaim);
		EventBus.Instance.AddListener<CurrenciesChannel.RewardWasClaimed<Rewards.FreeCoinsCooldown>>(this, AtDailyFreeCoinsClaim);
		EventBus.Instance.AddListener<CurrenciesChannel.RewardWasClaimed<Rewards.FreeDiamondsCooldown>>(this, AtDailyFreeDiamondsClaim);
		EventBus.Instance.AddListener<ShopChannel.ShopHelpBubbleOpened>(this, AtShopHelpBubbleOpened);
		EventBus.Instance.AddListener<ShopChannel.CurrencyInfoBubbleOpened>(this, AtCurrencyInfoBubbleOpened);
		EventBus.Instance.AddListener<NavigationChannelTournament.FirstAppOpenTracking>(this, AtFirstAppOpened);

		EventBus.Instance.AddListener<VolumeEventChannel.SoundButtonOpened> (this, AtSoundButtonOpened);
		EventBus.Instance.AddListener<VolumeEventChannel.SoundButtonPressed> (this, AtSoundButtonPressed);
		EventBus.Instance.AddListener<TournamentChannel.TournamentOriginChanged> (this, AtTournamentOriginChanged);
		EventBus.Instance.AddListener<SplashScreenLoaderChannel.SplashScreenLoaderFinished>(this, AtSplashScreenFinished);

		EventBus.Instance.AddListener<TournamentChannel.AfterPracticeOpen> (this, AtAfterPracticeOpen);
		EventBus.Instance.AddListener<TournamentChannel.AfterPracticeStartTournament> (this, AtAfterPracticeStartTournament);

		EventBus.Instance.AddListener<FtueChannel.FtueV2Step> (this, AtFtueV2Step);
		EventBus.Instance.AddListener<BreadcrumbsChannel.LogEvent>(this, AtBreadcrumbsEvent);
		EventBus.Instance.AddListener<Jalbelio.Navigation.NavigationChannel.AutoOpen>(this, AtAutoOpenNode);
		EventBus.Instance.AddListener<Jalbelio.Navigation.NavigationChannel.AutoClose>(this, AtAutoCloseNode);

		EventBus.Instance.AddListener<QuitScreenChannel.QuitScreenOpened>(this, AtQuitScreenOpened);
		EventBus.Instance.AddListener<QuitScreenChannel.QuitScreenClosed>(this, AtQuitScreenClosed);
		EventBus.Instance.AddListener<QuitScreenChannel.Quit>(this, AtQuitScreenQuit);

		EventBus.Instance.AddListener<ApplicationChannel.ApplicationPaused> (this, AtApplicationPaused);

		EventBus.Instance.AddListener<QuitScreenChannel.QuitAppMenuOpened> (this, AtQuitMenuOpened);
		EventBus.Instance.AddListener<QuitScreenChannel.QuitAppMenuClosed> (this, AtQuitMenuClosed);

		EventBus.Instance.AddListener<GPGChannel.AcceptQuest> (this, AtGPGAcceptQuest);
		EventBus.Instance.AddListener<GPGChannel.ClaimReward> (this, AtGPGClaimReward);
		EventBus.Instance.AddListener<GPGChannel.QuestsShowDefaultIcon> (this, AtQuestsShowDefaultIcon);
		EventBus.Instance.AddListener<GPGChannel.QuestsConnectionTimeOut> (this, AtQuestsConnectionTimeOut);

		EventBus.Instance.AddListener<FacebookChannel.FacebookButtonPressed>(this, AtFacebookButton);
		EventBus.Instance.AddListener<UserProfileSettingsChannel.AutoWin>(this, AtProfileAutoWinToggle);

		EventBus.Instance.AddListener<SlotChannel.CurrentModalChanged> (this, AtTopModalChanged);
		EventBus.Instance.AddListener<CurrenciesChannel.CurrencyWasConverted<Currency.Diamonds, Currency.Magic>> (this, AtDiamondsConvertedToMagic);

		EventBus.Instance.AddListener<RewardedAdChannel.WatchStart> (this, AtWatchStart);
		EventBus.Instance.AddListener<RewardedAdChannel.WatchEnd> (this, AtWatchEnd);
		EventBus.Instance.AddListener<RewardedAdChannel.WatchButtonVisible> (this, AtWatchVisible);
		EventBus.Instance.AddListener<RewardedAdChannel.RewardedAdLimitReached> (this, AtReardedAdLimitReached);

		EventBus.Instance.AddListener<CilEventChannel.Register> (this, AtCilRegister);
		EventBus.Instance.AddListener<Jalbelio.Framework.FTUE.FtueChannel.AfterPracticeClosed> (this, AtAfterPracticeClosed);

	}

	void OnDestroy() {

		EventBus.Instance.RemoveAllListeners (this);
		RemoveBoardListeners ();
	}

	protected virtual void AddBoardListeners() {

		if (solitaireBoardBus != null) {
			solitaireBoardBus.AddListener <BoardChannel.HintActionEventValid> (this, AtHintActionEventValid);
			solitaireBoardBus.AddListener <BoardChannel.AutoHintActionEvent> (this, AtAutoHintActionEventValid);
			solitaireBoardBus.AddListener<BoardChannel.UndoActionEventValid>(this, AtUndoActionEventValid);
			EventBus.Instance.AddListener<BoardChannel.MagicAtChanceActionEvent> (this, AtMagicAtChanceActionEvent);
		}

		if (endGameBus != null) {
			endGameBus.AddListener<BoardChannel.UserGotStuck>(this, AtUserGotStuck);
		}
	}

	protected virtual void RemoveBoardListeners() {

		if (solitaireBoardBus != null) {
			solitaireBoardBus.RemoveAllListeners (this);
		}

		if (endGameBus != null) {
			endGameBus.RemoveAllListeners (this);
		}

		EventBus.Instance.RemoveListener<BoardChannel.MagicAtChanceActionEvent> (this, AtMagicAtChanceActionEvent);
	}

	#endregion

	#region Logs

	protected void LogEvent(string category, string action, string label, Dictionary<Extras, string> extras = null) {
		LogEvent (category, action, label, 0, extras);
	}

	protected virtual void LogEvent(string category, string action, string label, long value, Dictionary<Extras, string> extras = null) {
		// Logs an event and send it to all analytics needed

		TrackingChannel.LogEvent e = new TrackingChannel.LogEvent ();

		try {
			e.category = category;
			e.action = action;
			e.label = label;
			e.value = value;

			if (magicManager == null) {
				if (MHModel.GetMHModule <MagicMHModule> () != null) {
                    Debug.LogWarning("LogEvent but magicManager is not ready yet (but is in build).");
				}
			} else {
				e.magic_balance = magicManager.GetAvailableMagic ();
			}
			
			if (userManager == null) {
                if (enabledLogging) {
                    Debug.LogWarning ("LogEvent but userModel is not ready yet.");
                }
			} else {
				e.ai_level = userManager.userPlayer.GetLevel ();
			}

			e.timestamp = DateTimeUtil.GetUnixTimestampMillis ();
			e.extras = extras;

            Log ("LogEvent " + e.GetGAEventToString());

        } catch(System.Exception ex) {
            Debug.LogException(ex);
            return;
        }
		try {
			EventBus.Instance.Publish<TrackingChannel.LogEvent>(e);
		} catch(System.Exception ex) {
            Debug.LogException(ex);
		}
	}

	protected void AtShopOpened(ShopChannel.ShopModalOpened e) {
		string category = GetShopCategory (e.shopModel);
		string payingStatus = GetUserPayingStatus ();
		string action = e.loadFailed ? "Shop load failed" : "Open";
		LogEvent (category, action, payingStatus);
	}

	protected void AtShopClosed(ShopChannel.ShopModalFinished e) {
		string category = GetShopCategory (e.shopModel);
		string payingStatus = GetUserPayingStatus ();
		string action = e.loadFailed ? "Shop load failed closed" : "Close";
		LogEvent (category, action, payingStatus);
	}

	protected void AtConvertDuringRoundOpened(ShopChannel.ConvertDuringRoundOpened e) {
		string category = GetShopCategory (e.shopModel);
		string payingStatus = GetUserPayingStatus ();
		string action = "Open";
		LogEvent (category, action, payingStatus);
	}

	protected void AtConvertDuringRoundClosed(ShopChannel.ConvertDuringRoundFinished e) {
		string category = GetShopCategory (e.shopModel);
		string payingStatus = GetUserPayingStatus ();
		string action = "Close";
		LogEvent (category, action, payingStatus);
	}

	protected void AtPurchaseStart(IAPChannel.PurchaseStart e) {
		if (e.package is IRewardedAdPackage) {
			string category = GetShopCategory (shopManager.GetLastOpenedShop ());
			string payingStatus = GetUserPayingStatus ();
			string action = "Incentivized ad watch";
			LogEvent (category, action, payingStatus);
		}

		userStatusAtStartPurchase = userManager.UserPayingStatus;
	}

	protected void AtPurchaseEnd(IAPChannel.PurchaseEnd e) {
		string category = GetShopCategory (shopManager.GetLastOpenedShop (), isWithMissout);
		string userInfo = GetUserLabelInfoAtPurchasePackage (e.package, e.result);

		if (e.package.IsStorePackage ()) {
			switch (e.result) {
			case PurchaseResult.success:
				LogEvent (category, "Purchase", userInfo);
				break;
			case PurchaseResult.notValid:
				LogEvent (category, "Purchase validation fail", userInfo);
				break;
			default:
				LogEvent (category, "Purchase fail", userInfo);
				break;
			}

		} else if(e.package is IRewardedAdPackage) {
			if (e.result == PurchaseResult.success || e.result == PurchaseResult.skippedFlow) {
				LogEvent (category, "Incentivized ad rewarded", userInfo);
			}
		}
	}

	protected string GetUserLabelInfoAtPurchasePackage(DRADAFEN.CurrencyPackage package, PurchaseResult result) {
		if (package.currencyType == CurrencyName.PiggyBank) {
			return GetUserLabelInfoAtPurchasePiggyBank (package, result);
		}

		string ret = string.Empty;

		switch (userStatusAtStartPurchase) {
		case PayingStatus.nonPayer:
			ret = string.Format ("non-payer {0}", package.GetFirstProduct ().GetQuantity ());
			break;
		case PayingStatus.regular:
			ret = string.Format ("regular {0}", package.GetFirstProduct ().GetQuantity ());
			break;
		case PayingStatus.dolphin:
			ret = string.Format ("dolphin {0}", package.GetFirstProduct ().GetQuantity ());
			break;
		}

		return ret;
	}

	protected string GetUserLabelInfoAtPurchasePiggyBank(DRADAFEN.CurrencyPackage package, PurchaseResult result) {
		string ret = string.Empty;
		string purchaseNumberLabel = string.Empty;
		string piggyAmount = string.Empty;
		int purchaseNumberInTheSession = 0;
		int purchaseNumberInThisDay = 0;

		purchaseNumberInThisDay = piggyBankManager.GetPiggyBankPurchaseNumber ();

		if (result != PurchaseResult.success && result != PurchaseResult.notValid) {
			// we have to count this purchase anyway
			purchaseNumberInTheSession = purchaseNumberInThisDay + 1;
		}
			
		else {
			purchaseNumberInTheSession = purchaseNumberInThisDay;
		}

		if (purchaseNumberInTheSession < 3) {
			purchaseNumberLabel = purchaseNumberInTheSession.ToString ();
		} else {
			purchaseNumberLabel = "3+";
		}

		Jalbelio.Currencies.Converters.CurrencyConverterLoggingDictionary logDic = piggyBankManager.converter.GetLogDictionary ();

		if (userStatusAtStartPurchase == PayingStatus.dolphin && logDic != null) {
			if (converterPiggyToDiamondsModule == null) {
				converterPiggyToDiamondsModule = MHModel.GetMHModule <ConverterPiggyToDiamondsMHModule> ();

			}

			logDic.UpdateConversionTrackingSteps (converterPiggyToDiamondsModule.conversion_tracking_steps_dolphin_dictionary.AsString);
		}



		if (logDic != null) {
			piggyAmount = logDic.GetLabel (package.GetFirstProduct ().GetQuantity ());
		} else {
			piggyAmount = package.GetFirstProduct ().GetQuantity ().ToString ();
		}

		switch (userStatusAtStartPurchase) {
		case PayingStatus.nonPayer:
			ret = string.Format ("non-payer {0} {1}", purchaseNumberLabel, piggyAmount);
			break;
		case PayingStatus.regular:
			ret = string.Format ("regular {0} {1}", purchaseNumberLabel, piggyAmount);
			break;
		case PayingStatus.dolphin:
			ret = string.Format ("dolphin {0} {1}", purchaseNumberLabel, piggyAmount);
			break;
		}

		return ret;
	}


	protected virtual string GetTournamentTrackingLabel(int customRoundNumber = 0) {
		if (tournamentManager == null) {
			throw new UnityException ("TM: TournamentManager is null!");
		}

		if (!(((TournamentManager) tournamentManager).IsInTournamentRound ())) {
			return "Practice";
		}


		int roundNumber;
		if (customRoundNumber != 0) {
			roundNumber = customRoundNumber;
		} else {
			roundNumber = tournamentManager.GetCurrentTournamentModel ().GetRoundNumber ();
		}

		return string.Format ("Round {0}", roundNumber);
	}

	protected string GetFTUEGameNumberLabel() {
		if (!ftueManager.IsFTUEGame ()) {
			throw new UnityException ("Method GetFTUEGameNumberLabel() should only be used in FTUE games (numPlayedGames <= 5)");
		}

		string label = string.Empty;
		if (statsManager != null) {
			int numPlayedGames = statsManager.GetNumPlayedGames ();
			switch (numPlayedGames) {
			case 1:
				label = "First Game";
				break;
			case 2:
				label = "Second Game";
				break;
			case 3:
				label = "Third Game";
				break;
			case 4:
				label = "Fourth Game";
				break;
			case 5:
				label = "Fifth Game";
				break;
			default:
				throw new UnityException ("game number " + numPlayedGames + " is not a FTUE game");
			}
		}

		return label;
	}

	protected virtual string GetShopCategory(ShopModel shop, bool isMissOut = false) {
		if (shop == null)
			throw new UnityException ("Trying to get shop category from null shop model!");
		
		ShopType shopType = shop.GetShopType ();

		return MHModel.GetMHModule<TrackingManagerMHModule> ().GetShopTrackingData (shopType, isMissOut);
	}

	protected string GetUserPayingStatus() {

		string ret = string.Empty;
		switch (userManager.UserPayingStatus) {
		case PayingStatus.nonPayer:
			ret = "non-payer";
			break;
		case PayingStatus.regular:
			ret = "regular";
			break;
		case PayingStatus.dolphin:
			ret = "dolphin";
			break;
		default:
			Debug.LogError (userManager.UserPayingStatus.ToString () + " not implemented in GetUserPayingStatus");
			break;
		}

		return ret;
	}

	protected string GetGameResultAction(ResultType gameResult) {
		string ret = string.Empty;

		switch (gameResult) {
		case ResultType.Won4K:
			ret = "Win 4k";
			break;
		case ResultType.Won:
			ret = "Win points";
			break;
		case ResultType.Draw:
			ret = "Draw";
			break;
		case ResultType.Lost:
			ret = "Lose points";
			break;
		case ResultType.Lost4K:
			ret = "Lose 4k";
			break;
		case ResultType.Forfeit:
			ret = "Forfeit";
			break;
		default:
			Debug.LogError (gameResult.ToString () + " not implemented in GetGameResultAction");
			break;
		}

		return ret;
	}

	protected string GetTournamentOriginAction(TournamentStartOrigin o) {
		string ret = string.Empty;

		switch (o) {
		case TournamentStartOrigin.MainMenu:
			ret = "Main menu";
			break;
		case TournamentStartOrigin.TournamentWin:
			ret = "Tournament won";
			break;
		case TournamentStartOrigin.TournamentCooldownAfterLoss:
			ret = "Tournament lost";
			break;
		case TournamentStartOrigin.TournamentCooldown:
			ret = "Cooldown";
			break;
		case TournamentStartOrigin.AfterPractice:
			ret = "Practice";
			break;
		case TournamentStartOrigin.TournamentWithoutCooldown:
			ret = "Tournament without cooldown";
			break;
		case TournamentStartOrigin.GPGQuest:
			ret = "Quests modal";
			break;
		default:
			Debug.LogError (o.ToString () + " not implemented in GetTournamentOriginAction");
			break;
		}

		return ret;
	}

	protected string GetNetworkConnectionTypeLabel(DeviceUtils.NetworkConnectionType n) {
		string ret = string.Empty;

		switch (n) {
		case DeviceUtils.NetworkConnectionType.no_internet:
			ret = "No internet";
			break;
		case DeviceUtils.NetworkConnectionType.mobile_internet:
			ret = "Mobile internet";
			break;
		case DeviceUtils.NetworkConnectionType.wifi:
			ret = "Wifi";
			break;
		default:
			Debug.LogError (n.ToString () + " not implemented in GetNetworkConnectionTypeLabel");
			break;
		}

		return ret;
	}

	protected string GetAiMagicTrackingAction(int chance) {
		return string.Format ("AI magic {0}", chance);
	}

	protected virtual void AtMagicQuantityUpdate (CurrenciesChannel.CurrencyQuantityHasBeenUpdated<Currency.Magic> e) {

		bool cooldown = e.source == CurrencyUpdateSource.ClearCooldown;
		if (e.GetDifference () < 0) {
			if (cooldown) {
				LogEvent ("Magic", "Magic", "Cooldown");
			} else {
				if(ftueManager.IsFTUEGame ()) {
					string gameNumberLabel = GetFTUEGameNumberLabel ();
					LogEvent ("Ftue", "Magic", gameNumberLabel);
				}

				LogEvent ("Magic", "Magic", GetTournamentTrackingLabel ());
			}

			if (tournamentTracking != null && tournamentTracking.GetLastRound () != null) {
				tournamentTracking.GetLastRound ().usedMagic = true;
			}
		} else {
            // IS_FTUE_V2
            FtueMHModule ftueMHModule = MHModel.GetMHModule<FtueMHModule>();
            bool isFtuev2 = ftueMHModule != null && ftueMHModule.ftue_v2_enabled.AsBool;

            switch (e.source) {
			case CurrencyUpdateSource.StartingAmount:
				LogEvent ("Ftue", "Magic in", string.Format("{0} magic", e.GetDifference()));
				break;

            case CurrencyUpdateSource.FTUEReward:
                if (isFtuev2) {
                    LogEvent("Ftue", "Magic in", string.Format("{0} magic", e.GetDifference()));
                }
                break;

			default:
				LogEvent ("Magic", "Magic in", string.Format("{0} magic", e.GetDifference()));
				break;
			}
		}

		if (magicManager != null && magicManager.GetAvailableMagic () == 0) {
			if (cooldown) {
				LogEvent ("Magic", GetReachZeroCurrencyAction (CurrencyName.Magic), "Cooldown");
			} else {
				LogEvent ("Magic", GetReachZeroCurrencyAction (CurrencyName.Magic), GetTournamentTrackingLabel ());
			}
		}
	}

	protected void AtDiamondsQuantityUpdate (CurrenciesChannel.CurrencyQuantityHasBeenUpdated<Currency.Diamonds> e) {
		bool cooldown = e.source == CurrencyUpdateSource.ClearCooldown;
		if (diamondsManager != null && cooldown) {
			LogEvent ("Magic", "Diamonds", "Cooldown");

			DiamondsMHModule diamondsModule = MHModel.GetMHModule<DiamondsMHModule> ();
			if (diamondsModule != null && diamondsManager.GetAvailableDiamonds() < diamondsModule.cooldownQuantity.AsInt) {
				LogEvent ("Magic", GetReachZeroCurrencyAction (CurrencyName.Diamonds), "Cooldown");
			}
		}
	}

	protected void AtMagicAtChanceActionEvent (BoardChannel.MagicAtChanceActionEvent e) {
		LogEvent ("Game", GetAiMagicTrackingAction (e.probabilityToUseMagic), GetTournamentTrackingLabel ());
    }

    protected void AtAutoHintActionEventValid(BoardChannel.AutoHintActionEvent e) {
        LogEvent("Game", "Auto-hint", GetTournamentTrackingLabel());
    }

	protected void AtHintActionEventValid (BoardChannel.HintActionEventValid e) {
		if (ftueManager!=null && ftueManager.IsFTUEGame ()) {
			string gameNumberLabel = GetFTUEGameNumberLabel ();
			LogEvent ("Ftue", "Hint", gameNumberLabel);
		}

		LogEvent ("Game", "Hint", GetTournamentTrackingLabel ());
	}

	protected void AtAfterCardsReachedDestination(BoardChannel.AfterCardsReachedDestination e){
		if (e.pileTo.pileType == CardPileType.Foundation){
			if (ftueManager !=null && ftueManager.IsFTUEGame ()) {
				string label = GetFTUEGameNumberLabel ();
               
				LogEvent ("Ftue", "Send to foundation", label);

			}
			//remove listener
			solitaireBoardBus.RemoveListener<BoardChannel.AfterCardsReachedDestination>(this, AtAfterCardsReachedDestination);
		}
	}

	protected virtual void AtUndoActionEventValid (BoardChannel.UndoActionEventValid e) {
		if (ftueManager!=null && ftueManager.IsFTUEGame ()) {
			string gameNumberLabel = GetFTUEGameNumberLabel ();
			LogEvent ("Ftue", "Undo", gameNumberLabel);
		}

		LogEvent ("Game", "Undo", GetTournamentTrackingLabel ());

		if (tournamentTracking != null && tournamentTracking.GetLastRound () != null && !tournamentTracking.GetLastRound ().usedUndo) {
			tournamentTracking.GetLastRound ().usedUndo = true;
			LogEvent ("Quest", "Condition", "First undo in round");
		}
	}

	protected virtual void AtStartGame(GameChannel.StartGame e) {
		isGameRunning = true;
		ftueLastSlideTracked = -1;
		solitaireBoardBus = e.boardBus;
		endGameBus = e.endGameBus;

		if (ftueManager !=null && ftueManager.IsFTUEGame ()) {
           
			string gameNumberLabel = GetFTUEGameNumberLabel ();

			LogEvent ("Ftue", "Play", gameNumberLabel);

			if (solitaireBoardBus != null) {
                solitaireBoardBus.AddListener<BoardChannel.AfterCardsReachedDestination>(this, AtAfterCardsReachedDestination);
			}

		}

		LogEvent ("Game", "Play", GetTournamentTrackingLabel ());

		AddBoardListeners ();
	}

	protected void AtStopGame(GameChannel.StopGame e) {
		try {
			isGameRunning = false;
			RemoveBoardListeners ();
			solitaireBoardBus = null;
			endGameBus = null;
		} catch (System.Exception ex) {
			Debug.LogException (ex);
		}
	}

	protected virtual void AtTournamentRoundStart(NavigationChannelTournament.TournamentRoundStart e) {
		if (tournamentTracking != null) {
			tournamentTracking.RoundStarted ();
		}
	}

	protected virtual void AtTournamentRoundEnd(NavigationChannelTournament.TournamentRoundEnd e) {
		ResultType resultType = e.gameResult.GetResult ();
		int lastRound = e.lastPlayedRoundNumber;
		string gameResultAction = GetGameResultAction (resultType);
		string tournamentLabel = GetTournamentTrackingLabel (lastRound);

        EndGameResult er = e.gameResult as EndGameResult;

		try {
            if (er != null) {
                if (resultType == ResultType.Lost4K || resultType == ResultType.Lost) {
                    int difference = er.GetLossPointDifference();

                    if (difference > 0 && difference <= 5) {
                        string narrowLossAction = "Narrow loss";
                        string narrowLossLabel = difference.ToString() + " points";

                        LogEvent("Game", narrowLossAction, narrowLossLabel);
                    }
                }
            }

			if (ftueManager!=null && ftueManager.IsFTUEGame ()) {
				string gameNumberLabel = GetFTUEGameNumberLabel ();
				LogEvent ("Ftue", gameResultAction, gameNumberLabel);
			}
		} catch (System.Exception ex) {
			Debug.LogException (ex);
		}
		LogEvent ("Game", gameResultAction, tournamentLabel);

        // post game
		/////////////////////////////////////////////////////////
		if (tournamentTracking != null && er != null) {
			tournamentTracking.GetLastRound ().SetEndGameResult (er);

			try {
				// tournament tracking
				if (e.gameResult.IsAnyWin ()) {
					if (tournamentTracking.GetLastRound ().IsHighScore ()) {
						LogEvent ("Quest", "Condition", "150p");
						if (tournamentTracking.GetLastRound ().IsMaxScore ()) {
							LogEvent ("Quest", "Condition", "154p");
						}

						if (lastRound == 3) {
							LogEvent ("Quest", "Condition", "150p r3");
							if (tournamentTracking.GetLastRound ().IsMaxScore ()) {
								LogEvent ("Quest", "Condition", "154p r3");
							}
						}
					}
				}
			} catch (System.Exception ex) {
				Debug.LogException (ex);
			}

			try {
				// tournament tracking
				if (e.gameResult.IsAnyWin ()) {
					if (tournamentTracking.GetLastRound ().usedMagic) {
						LogEvent ("Quest", "Condition", "Win magic round");
					}
				}

				if (tournamentTracking.WonRematch ()) {
					LogEvent ("Quest", "Condition", "Draw win");
				}

				// cards sent to foundations
				LogEvent ("Quest", "Condition", "Foundation cards", e.gameResult.GetLocalUserCardsSent ());

			} catch (System.Exception ex) {
				Debug.LogException (ex);
			}

			try {
				if (!e.WasPractice () 													// during tournament
					&& e.tournament.IsFinishedWithFinalePlayed () 						// at finale
					&& tournamentTracking.FourKingAllRounds ()) {						// win all rounds with 4k
					LogEvent ("Quest", "Condition", "4k all rounds");
				}

				if (e.WasPractice () || e.tournament.IsFinishedWithFinalePlayed ()) {
					tournamentTracking.Reset ();
					tournamentTracking = null;
				}

			} catch (System.Exception ex) {
				Debug.LogException (ex);
			}
		}

	}

	protected void AtUserGotStuck(BoardChannel.UserGotStuck e) {
		if (e.user.isLocalPlayer) {
			LogEvent ("Game", "Stuck", "user press new game");
		} else {
			LogEvent ("Game", "Stuck", "AI press new game");
		}
	}

	protected void AtSessionStart(FacebookChannel.SessionStart e) {
		if (e.connected) {
			LogEvent ("Session", "Start", "FB Connect");
		} else {
			LogEvent ("Session", "Start", "No FB Connect");
		}

		EventBus.Instance.RemoveListener<FacebookChannel.SessionStart> (this, AtSessionStart);
	}

	protected void AtXpromoLogEvent(XPromoChannel.LogEvent e) {
		CrossPromo.EventType eType = e.eventType;

		if (e.isSale) {
			try {
				if(eType == CrossPromo.EventType.VIEW) {
					isWithMissout = e.isMissOut;
					string category = GetShopCategory (shopManager.GetLastOpenedShop (), e.isMissOut);
					string payingStatus = GetUserPayingStatus ();
					string action = "Open";
					LogEvent (category, action, payingStatus);
				} else if(eType == CrossPromo.EventType.CLOSE) {
					string category = GetShopCategory (shopManager.GetLastOpenedShop (), e.isMissOut);
					string payingStatus = GetUserPayingStatus ();
					string action = "Close";
					LogEvent (category, action, payingStatus);
				}
			} catch (System.Exception ex) {
				Debug.LogException (ex);
            }
		} else {
			try {
				string label = "null";
                if (e == null) {
                    Debug.LogError("AtXpromoLogEvent but event is null");
                }
                else if (e.placementZone == null) {
                    Debug.LogError("AtXpromoLogEvent " + eType + " but e.placementZone is null");
                } else {
                    label = e.placementZone.ToString();
                }
		

				var extras = new Dictionary<Extras, string>();
				if(eType == CrossPromo.EventType.VIEW){
					extras.Add(Extras.SOURCE_APP, ConfigManager.ConfigMain.Bundle_identifier.ToString());
					extras.Add(Extras.BANNER, e.banner);
					extras.Add(Extras.BANNER_VERSION, e.version);
                    LogEvent("XPromo", "Open", label, extras);
				} else if(eType == CrossPromo.EventType.CLOSE) {
					extras.Add(Extras.SOURCE_APP, ConfigManager.ConfigMain.Bundle_identifier.ToString());
					extras.Add(Extras.TARGET_APP, e.target);
					extras.Add(Extras.BANNER, e.banner);
					extras.Add(Extras.BANNER_VERSION, e.version);
                    LogEvent("XPromo", "Close", label, extras);
				} else if(eType == CrossPromo.EventType.CLICK){
					extras.Add(Extras.SOURCE_APP, ConfigManager.ConfigMain.Bundle_identifier.ToString());
					extras.Add(Extras.TARGET_APP, e.target);
					extras.Add(Extras.BANNER, e.banner);
					extras.Add(Extras.BANNER_VERSION, e.version);
					extras.Add(Extras.ZONE, e.zone);
                    LogEvent("XPromo",
                             e.zoneTextPressed == null ? "null" : e.zoneTextPressed.ToString(),
                             label, extras);
				}else if(eType == CrossPromo.EventType.INSTALL){
					extras.Add(Extras.SOURCE_APP, e.source);
					extras.Add(Extras.TARGET_APP, e.target);
					extras.Add(Extras.BANNER, e.banner);
					extras.Add(Extras.BANNER_VERSION, e.version);
					extras.Add(Extras.ZONE, e.zone);
                    LogEvent("XPromo", "Install", label, extras);
				}

			} catch (System.Exception ex) {
				Debug.LogException (ex);
            }
		}
	}

	protected void AtXpromoInstallFromDifferentSource(XPromoChannel.XpromoInstallFromOtherSource e) {
		var extras = new Dictionary<Extras, string>();

		extras.Add(Extras.SOURCE_APP, e.source);
		extras.Add(Extras.TARGET_APP, e.target);
		extras.Add(Extras.BANNER, e.banner);
		extras.Add(Extras.BANNER_VERSION, e.version);
		extras.Add(Extras.ZONE, e.zone);

		LogEvent ("XPromo", "Install", e.placementZone, extras);
	}

	protected void AtRateUsTrackingEvent(NavigationChannelTournament.RateUsTracking ev) {
		switch (ev.modalType) {
		case RateHelper.RateModalType.likeUs:
			if (ev.pressedYes) {
				LogEvent ("Ftue", "Like us", "Yes");
			} else {
				LogEvent ("Ftue", "Like us", "No");
			}
			break;

		case RateHelper.RateModalType.rateUs:
			if (ev.pressedYes) {
				LogEvent ("Ftue", "Rate us", "Yes");
			} else {
				LogEvent ("Ftue", "Rate us", "No");
			}
			break;
		}
	}

	protected virtual void AtFTUETrackingEvent(NavigationChannelTournament.FTUETracking ev) {
		if (!ev.fromGame) {
			ftueLastSlideTracked = ev.screenShown;
			string label = string.Format ("Slide {0}", ev.screenShown + 1);
			LogEvent ("Ftue", "Tutorial", label);
		} else {
			string label = string.Format ("Slide {0}", ev.screenShown + 1);
			LogEvent ("Ftue", label, GetFTUEGameNumberLabel());
		}
	}

	protected void AtFirstAppOpened(NavigationChannelTournament.FirstAppOpenTracking e) {
	}

	protected void AtDailyFreeMagicClaim(Jalbelio.Currencies.CurrenciesChannel.RewardWasClaimed<Rewards.FreeMagicCooldown> ev) {
		string category = GetShopCategory (shopManager.GetLastOpenedShop (), false);
		string userInfo = GetUserPayingStatus ();

		LogEvent (category, "Daily free", userInfo);
	}

	protected void AtDailyFreeCoinsClaim(Jalbelio.Currencies.CurrenciesChannel.RewardWasClaimed<Rewards.FreeCoinsCooldown> ev) {
		string category = GetShopCategory (shopManager.GetLastOpenedShop (), false);
		string userInfo = GetUserPayingStatus ();
		userInfo = userInfo + " " + ev.daily.quantityLastClaimed.ToString ();

		LogEvent (category, "Daily free", userInfo);
	}

	protected void AtDailyFreeDiamondsClaim(Jalbelio.Currencies.CurrenciesChannel.RewardWasClaimed<Rewards.FreeDiamondsCooldown> ev) {
		string category = GetShopCategory (shopManager.GetLastOpenedShop (), false);
		string userInfo = GetUserPayingStatus ();

		LogEvent (category, "Daily free", userInfo);
	}

	protected void AtShopHelpBubbleOpened(ShopChannel.ShopHelpBubbleOpened e) {
		string category = GetShopCategory (e.shopModel, false);
		LogEvent (category, "Help", "Help bubble");
	}

	protected void AtCurrencyInfoBubbleOpened(ShopChannel.CurrencyInfoBubbleOpened e) {
		string category = string.Empty;

		if (e.shopModel != null) {
			category = GetShopCategory (e.shopModel, false);
		} else if (e.otherModal is ConvertDuringRoundModal) {
			category = "Convert diamonds during round";
		} else if (e.otherModal is LeaderboardRewardModal) {
			category = "Leaderboard reward";
		} else if (e.otherModal is LeaderboardLoseModal) {
			category = "Leaderboard with cooldown";
		} else if (e.otherModal is AfterPracticeViewModel) {
			category = "Ftue";
		} else if (e.otherModal is QuestsViewModel) {
			category = "Quest";
		} else {
			Debug.LogError ("Info Bubble Opened in unknown modal!");
			return;
		}

		string currency = string.Empty;

		switch (e.currencyName) {
		case CurrencyName.Magic:
			currency = "Magic";
			break;
		case CurrencyName.Diamonds:
			currency = "Diamonds";
			break;
		case CurrencyName.PiggyBank:
			currency = "Piggy bank";
			break;
		}

		if (string.IsNullOrEmpty (currency)) {
			throw new UnityException ("Currency " + e.currencyName + " not found in TranckingManager!");
		}

		LogEvent (category, "Help bubble", currency);
	}

	protected void AtFtueV2Step(FtueChannel.FtueV2Step ev) {
		string category = "Ftue";
		string action = "Tutorial";
		string label = string.Empty;

		switch (ev.eventType) {
		case FtueV2EventType.Foundation:
			label = "Foundation " + ev.eventNumber;
			break;
		case FtueV2EventType.Magic:
			label = "Magic";
			break;
		case FtueV2EventType.MoveKing:
			label = "Move king";
			break;
		case FtueV2EventType.Undo:
			label = "Undo game " + ev.gameNumber;
			break;
		default:
			break;
		}

		LogEvent (category, action, label);
	}

	protected void AtSoundButtonOpened (VolumeEventChannel.SoundButtonOpened ev) {
		LogEvent ("Settings", "Sound", "Open");
	}

	protected void AtSoundButtonPressed (VolumeEventChannel.SoundButtonPressed ev) {
		if (ev.soundActionType == MHButtonEvent.On) {
			LogEvent ("Settings", "Sound", "On");
		} else {
			LogEvent ("Settings", "Sound", "Off");
		}
	}

	protected virtual void AtTournamentStarted(TournamentChannel.TournamentStarted startedEvent) {
		if (tournamentStartOrigin == TournamentStartOrigin.QuickMatch) {
			return;
		}
        tournamentTracking = new TournamentTracking ();
		if (tournamentStartOrigin == TournamentStartOrigin.None) {
			Debug.LogError ("Tracking - tournament started from unknown origin!");
			return;
		}
        LogEvent("Tournament start", GetTournamentOriginAction(tournamentStartOrigin), GetNetworkConnectionTypeLabel(DeviceUtils.GetNetworkConnectionType()));
	}

	protected void AtTournamentEnded(TournamentChannel.TournamentEnded endedEvent) {
	}

	protected void AtTournamentOriginChanged(TournamentChannel.TournamentOriginChanged e) {
		if (tournamentStartOrigin == TournamentStartOrigin.MainMenu && e.origin == TournamentStartOrigin.TournamentCooldownAfterLoss) {
			tournamentStartOrigin = TournamentStartOrigin.TournamentCooldown;
		} else {
			tournamentStartOrigin = e.origin;
		}
	}

	protected void AtAfterPracticeOpen (TournamentChannel.AfterPracticeOpen e) {
		LogEvent ("Ftue", "Congratulations", "Open");
	}

	protected void AtAfterPracticeStartTournament (TournamentChannel.AfterPracticeStartTournament e) {
		LogEvent ("Ftue", "Congratulations", "Play");
	}

	protected void AtAfterPracticeClosed (Jalbelio.Framework.FTUE.FtueChannel.AfterPracticeClosed e) {
		LogEvent ("Ftue", "Congratulations", "Close");
	}

	protected void AtSplashScreenFinished (SplashScreenLoaderChannel.SplashScreenLoaderFinished e) {
		LogEvent ("Session", "Splash Screen", "Splash Screen", e.loadingTime);
	}

	protected void AtBreadcrumbsEvent (BreadcrumbsChannel.LogEvent e) {
		LogEvent ("Debug", e.action, e.label, e.timeSinceLastEvent);
	}

	protected void AtGPGAcceptQuest(Jalbelio.GPG.GPGChannel.AcceptQuest ev) {
		string label = RewardManager.GetValueFromGAGPayload (ev.quest.Milestone, "mhid");
		LogEvent ("Quest", label, "Accepted");
	}

	protected void AtGPGClaimReward (Jalbelio.GPG.GPGChannel.ClaimReward ev) {
		string label = RewardManager.GetValueFromGAGPayload (ev.quest.Milestone, "mhid");
		LogEvent("Quest", label, "Rewarded");
	}

	protected void AtQuestsShowDefaultIcon(Jalbelio.GPG.GPGChannel.QuestsShowDefaultIcon e) {
		LogEvent ("Debug", "Quests", "Default icon");
	}

	protected void AtQuestsConnectionTimeOut(Jalbelio.GPG.GPGChannel.QuestsConnectionTimeOut e) {
		LogEvent ("Debug", "Quests", "Connection time out");
	}

	protected virtual void AtAutoOpenNode(Jalbelio.Navigation.NavigationChannel.AutoOpen ev) {
		if (ev.screen.GetType ().Name == typeof (MHNavigationChannel.QuestsScreen).Name) {
			LogEvent ("Quest", "Open", "Modal");
		}
	}

	protected virtual void AtAutoCloseNode(Jalbelio.Navigation.NavigationChannel.AutoClose ev) {
		if (ev.sender.GetType ().Name == typeof (MHNavigationChannel.QuestsScreen).Name) {
			LogEvent ("Quest", "Close", "Modal");
		}
	}

	protected string GetQuitScreenLabel(bool isInTree) {
		if (isInTree) {
			return "Tournament tree";
		} else {
			return GetTournamentTrackingLabel ();
		}
	}

	protected void AtQuitScreenOpened(QuitScreenChannel.QuitScreenOpened e) {
		LogEvent ("Game", "Quit modal open", GetQuitScreenLabel(e.isInTree));
	}

	protected void AtQuitScreenClosed(QuitScreenChannel.QuitScreenClosed e) {
		LogEvent ("Game", "Quit modal close", GetQuitScreenLabel(e.isInTree));
	}

	protected void AtQuitScreenQuit(QuitScreenChannel.Quit e) {
		LogEvent ("Game", "Quit", GetQuitScreenLabel(e.isInTree));
	}

	protected void AtTopModalChanged(SlotChannel.CurrentModalChanged e) {
		topModal = e.modalVM;
	}

	protected void AtQuitMenuOpened(QuitScreenChannel.QuitAppMenuOpened e) {
		LogEvent ("Settings", "Quit", "Open");
	}

	protected void AtQuitMenuClosed(QuitScreenChannel.QuitAppMenuClosed e) {
		string action = e.exitingApp ? "Quit" : "Close";
		LogEvent ("Settings", "Quit", action);
	}

	protected void AtFacebookButton(FacebookChannel.FacebookButtonPressed e) {
		string action = e.isLogout ? "Logout FB" : "Login FB";
		LogEvent ("Settings", action, "Main menu");
	}

	protected void AtApplicationPaused(ApplicationChannel.ApplicationPaused ev) {
		try {
			if (isGameRunning) {
				LogEvent ("Game", "Send to background", GetTournamentTrackingLabel());

				if (ftueManager != null && ftueManager.IsFTUEGame ()) {
					LogEvent ("Ftue", "Send to background", GetFTUEGameNumberLabel ());
				}
			} 

			if (ftueManager != null && !isGameRunning && ftueLastSlideTracked != -1) {
				string label = string.Format ("Slide {0}", ftueLastSlideTracked + 1);
				LogEvent ("Ftue", "Send to background", label);
			}
		} catch (System.Exception ex) {
			Debug.LogException (ex);
		}
	
		try {
			if (topModal != null) {
				ShopModal shopModal = topModal.GetComponentInChildren (typeof(IModalEventListener)) as ShopModal;
				if (shopModal != null) {
					LogEvent (GetShopCategory (shopModal.GetShopModel ()), "Send to background", GetUserPayingStatus ());
				}
			}
		} catch (System.Exception ex) {
			Logger.Error ("Failed to log shop sent to background " + ex.Message);
		}

		if (topModal != null && topModal.node is XPromoInterstitialNode) {
			XPromoSlot xPromoModal = topModal.myContentGO.GetComponentInChildren<XPromoSlot> ();
			if (xPromoModal != null) {
				if (xPromoModal.IsMissoutSale ()) {
					LogEvent ("Sale missout", "Send to background", GetUserPayingStatus ());
				} else if(xPromoModal.IsSale()){
					LogEvent ("Sale main", "Send to background", GetUserPayingStatus ());
				} else {
					LogEvent ("XPromo", "Send to background", xPromoModal.placementZoneString);
				}
			}
		}
	}

	protected void AtDiamondsConvertedToMagic(CurrenciesChannel.CurrencyWasConverted <Currency.Diamonds, Currency.Magic> e) {
		string category = GetShopCategory (shopManager.GetLastOpenedShop ());
		string action = string.Empty;

		if (e.logDict != null) {
			action = GetConversionActionLabel (e.logDict.GetLabel (e.toQuantity), CurrencyName.Magic);

		} else {
			action = GetConversionActionLabel (e.toQuantity.ToString (), CurrencyName.Magic);
		}

		LogEvent (category, action, GetUserPayingStatus ());

		if (diamondsManager != null && diamondsManager.converter != null) {
			if (!diamondsManager.converter.CanConvertAtLeastOne (diamondsManager.GetAvailableDiamonds ())) {
				LogEvent (category, GetReachZeroCurrencyAction (CurrencyName.Diamonds), GetUserPayingStatus ());
			} else {
				LogEvent (category, "Incomplete convert", GetUserPayingStatus ());
			}
		}
	}

	protected string GetConversionActionLabel(string convertedAmount, CurrencyName currencyName) {
		return string.Format ("Convert {0} {1}", convertedAmount, currencyName.ToString ().ToLower ());
	}

	protected string GetReachZeroCurrencyAction(CurrencyName currencyName) {
		return string.Format ("Reach 0 {0}", currencyName.ToString ().ToLower ());
	}

	protected void AtWatchStart(RewardedAdChannel.WatchStart ev) {
		
	}

	protected void AtWatchEnd(RewardedAdChannel.WatchEnd ev) {
		
	}

	protected void AtWatchVisible(RewardedAdChannel.WatchButtonVisible ev) {
		var category = GetShopCategory (shopManager.GetLastOpenedShop ());
		var userStatus = GetUserPayingStatus ();
		LogEvent (category, "Incentivized ad available", userStatus);
	}

	protected void AtReardedAdLimitReached(RewardedAdChannel.RewardedAdLimitReached ev) {
		var category = GetShopCategory (shopManager.GetLastOpenedShop ());
		var userStatus = GetUserPayingStatus ();
		var limit = string.Format ("Incentivized ad {0} limit", ev.limitType.ToString ().ToLower ());
		LogEvent (category, limit, userStatus);
	}

	protected void AtProfileAutoWinToggle(UserProfileSettingsChannel.AutoWin e) {
		string action = e.value ? "On" : "Off";
		LogEvent ("Settings", "Auto-win", action);
	}

	protected void AtCilRegister(CilEventChannel.Register ev) {
		if (ev.isFirstProject) {
			LogEvent ("Ftue", "Register", "new UUID");
		} else {
			LogEvent ("Ftue", "Register", "old UUID");
		}
	}

	#endregion

	[System.Serializable]
	public sealed class Extras : EnumBase<Extras,int> {

		public Extras(){}
		private Extras( int Value, string Name ) : base( Value, Name ) {}

		public static readonly Extras REF 				= new Extras( 1 , "ref"		);
		public static readonly Extras SOURCE_APP 		= new Extras( 2 , "s_app"	);
		public static readonly Extras TARGET_APP 		= new Extras( 3 , "t_app"	);
		public static readonly Extras BANNER 			= new Extras( 4	, "bn"		);
		public static readonly Extras BANNER_VERSION 	= new Extras( 5	, "bv"		);
		public static readonly Extras ZONE 				= new Extras( 6	, "zo"		);

		public static new IEnumerable<Extras> All {
			get {
				return EnumBase<Extras, int>.All;
			}
		}

		public static Extras GetEnum(string str) {
			foreach (Extras type in All) {
				if (type == (Extras) str.ToLower ()) {
					return type;
				}
			}
			return null;
		}

		/// <summary>
		/// Explicit cast from string to enum asumming string is <c>lowercase</c> 
		/// </summary>
		/// <param name="str">Enum name <seealso cref="Name"/></param>
		/// <returns>The instance of the enum with the corresponding name</returns>
		public static explicit operator Extras( string str ) {
			return EnumBase<Extras, int>.Parse( str );
		}
	}
}
