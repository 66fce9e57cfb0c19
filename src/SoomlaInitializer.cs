/*
 * Connects Soomla store events to an IAPLayer. Init stores the layer, subscribes the handlers,
 * initializes the store with SoomlaCurrencyAssets, and listens for provider events that hand over
 * the user, magic and coin managers. Once the store is initialized, the billing service starts in
 * the background. A market purchase is first reported to the layer as notValid. Its receipt data,
 * device id, balance, level, currency and price are then posted to a validation endpoint, whose
 * outcome reports success or notValid. Cancellations and store errors report canceled or failed.
 */
using System;
using Jalbelio.Base;
using Jalbelio.Events;
using Soomla.Store;
using UnityEngine;
using System.Collections.Generic;

using DRADAFEN;
using AlraVex;

public class SoomlaInitializer : MHModel
{
	private IAPLayer layer;
	private UserManager userManager;
	private MagicManager magicManager;
	private Jalbelio.Coins.CoinManager coinsManager;

	// Singleton
	public SoomlaInitializer() {  }
	private static SoomlaInitializer _instance;
	public static SoomlaInitializer Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new SoomlaInitializer();
			}

			return _instance;
		}
	}


	public void Init(IAPLayer layer) {
		this.layer = layer;

		// Each Init call adds these handlers again, so a second call would run every handler twice
		// per event.
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
		StoreEvents.OnMarketItemsRefreshFailed += OnMarketItemsRefreshFailed;
		StoreEvents.OnBillingNotSupported += OnBillingNotSupported;
		StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;
		StoreEvents.OnIabServiceStarted += OnIabServiceStarted;
		StoreEvents.OnIabServiceStopped += OnIabServiceStopped;

		SoomlaStore.Initialize (SoomlaCurrencyAssets.Instance);

		// The managers stay null until the matching provider event delivers them.
		EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<UserManager>>(this, ev=> {
			userManager = ev.instance;
		});

		EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<MagicManager>>(this, ev=> {
			magicManager = ev.instance;
		});

		EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<Jalbelio.Coins.CoinManager>>(this, ev => {
			coinsManager = ev.instance;
		});
	}


	/*
	 * Additional Logic
	 */ 
	public void DoPurchase(string sku) {
		StoreInventory.BuyItem (sku);
	}

	public void OnDestroy() {
		// Stops the billing service that onSoomlaStoreInitialized starts.
		SoomlaStore.StopIabServiceInBg ();
	}

	public bool nextDebugValidationResponse = true;

	private void onSoomlaStoreInitialized () {
		SoomlaStore.StartIabServiceInBg ();
	}

	private void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
		layer.onPurchaseFinishedAndValidated (pvi.ItemId, PurchaseResult.canceled, null);
	}

	private void onMarketPurchase(PurchasableVirtualItem purchasableVirtualItem, String something, Dictionary<string, string> dict) {
		var paramList = new Dictionary<string, string> ();

		var orderId = string.Empty;
		// A missing key leaves an empty string; data and signature go into the request only when
		// present.
		if (dict.ContainsKey ("orderId")) {
			orderId = dict ["orderId"];
		}

		var purchaseToken = string.Empty;
		if (dict.ContainsKey ("purchaseToken")) {
			purchaseToken = dict ["purchaseToken"];
		}

		var originalJson = string.Empty;
		if (dict.ContainsKey ("originalJson")) {
			originalJson = dict ["originalJson"];
			Logger.Info (originalJson);
			paramList.Add ("data", originalJson);
		}

		var signature = string.Empty;
		if (dict.ContainsKey ("signature")) {
			signature = dict ["signature"];
			paramList.Add ("signature", signature);
			Logger.Info (signature);
		}

		paramList.Add ("deviceId", MHDeviceID.deviceUniqueIdentifier);
		// The balance is sent under "magic", from MagicManager if present or else from
		// CoinManager; with neither, the key is left out.
		if (magicManager != null) {
			paramList.Add ("magic", magicManager.GetAvailableMagic ().ToString());
		} else if (coinsManager != null) {
			paramList.Add ("magic", coinsManager.GetAvailableCoins ().ToString());
		}

		// Relies on the UserManager having been delivered by its provider event.
		paramList.Add ("level", userManager.userPlayer.GetLevel(false).ToString ());

		// The purchased item id is the package SKU, as SoomlaCurrencyAssets builds its packs, so
		// the lookup finds the package.
		var package = SoomlaCurrencyAssets.Instance.GetPackage (purchasableVirtualItem.ItemId);
		var currency = package.currencyCode;
		paramList.Add ("currency", currency);

		var price = package.price.ToString();
		paramList.Add ("price", price);

		if (userManager.userPlayer.HasFacebookId ()) {
			paramList.Add ("fbid", userManager.userPlayer.GetFacebookId ());
		}
			

		var response = new PurchaseResponse (orderId, purchaseToken);

		// The layer first hears notValid with the order id and token; the validated result follows
		// later through onPurchaseFinishedAndValidated.
		layer.onPurchaseFinished (purchasableVirtualItem.ItemId, PurchaseResult.notValid, response );

		ValidatePurchase (paramList, purchasableVirtualItem, response);
	}

	private void OnMarketItemsRefreshFinished(List<MarketItem> marketItemList) {
		Logger.Info("OnMarketItemsRefreshFinished itemList count " + marketItemList.Count);

		foreach (MarketItem m in marketItemList) {
			Logger.Info ("MarketItem " + m.toJSONObject ());
			// Each market item is passed on, then onAllIAPItemsLoaded runs once, even for an empty
			// list.
			layer.onIAPItemLoaded (m);
		}

		layer.onAllIAPItemsLoaded ();
	}

	private void OnIabServiceStarted() {
		Logger.Info ("OnIabServiceStarted");
	}

	private void OnMarketItemsRefreshFailed(string error) {
		Logger.Error("OnMarketItemsRefreshFailed e= " + error);
	}

	private void OnBillingNotSupported() {
		Logger.Error ("OnBillingNotSupported");
		// Store-wide failures carry no item id.
		layer.onPurchaseFinishedAndValidated(null, PurchaseResult.failed, null );
	}

	private void OnUnexpectedStoreError(int errorCode) {
		Logger.Error ("OnUnexpectedStoreError Code " + errorCode.ToString ());
		layer.onPurchaseFinishedAndValidated(null, PurchaseResult.failed, null );
	}

	private void OnIabServiceStopped() {
		Logger.Error ("OnIabServiceStopped");
		layer.onPurchaseFinishedAndValidated(null, PurchaseResult.failed, null );
	}

	public void ValidatePurchase(Dictionary<string, string> paramList, PurchasableVirtualItem purchasableVirtualItem, PurchaseResponse response ) {
		WebRequest request = new WebRequest ();

		string urlApi = Application.platform.ToString () + "Purchase";
		urlApi = "AndroidPurchase"; // PC device is quite hard to test, so we have to use Stubs
		// For example, a project code of "ABC" yields the base URL + "/abc/v1/AndroidPurchase".
		var requestUrl = ConfigManager.ConfigUrls.Mhapi_base + "/" + ConfigManager.ConfigMain.projectCode.ToString ().ToLower () +
			"/v1/" + urlApi;

		Logger.Info ("Validating Purchase : paramList = " + paramList + " requestUrl = " + requestUrl);

		request.Execute(requestUrl, paramList, 
			new WebRequest.WebRequestCallback (
				result => {
					// Success reports success; any failure reports notValid with the same
					// response.
					Logger.Info("Purchase Validator onSuccess");
					layer.onPurchaseFinishedAndValidated(purchasableVirtualItem.ItemId, PurchaseResult.success, response );
				},
				result => {
					Logger.Info("Purchase Validator onFailed" + result.response + result.statusCode);
					layer.onPurchaseFinishedAndValidated(purchasableVirtualItem.ItemId, PurchaseResult.notValid, response);
				}
			),
			true
		);
	}
}
