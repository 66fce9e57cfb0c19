// Stand-in for the Soomla store SDK (Soomla.Store.StoreEvents): the store's events, as static
// delegates that the game adds its handlers to and the stand-in store raises. A new run of the
// player (PlayerLoop.Reset) starts them with no handlers, as a new app would.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public static class StoreEvents
	{
		static StoreEvents()
		{
			PlayerLoop.Cleared += Clear;
		}

		static void Clear()
		{
			OnSoomlaStoreInitialized = delegate { };
			OnMarketPurchase = delegate { };
			OnMarketPurchaseCancelled = delegate { };
			OnMarketItemsRefreshFinished = delegate { };
			OnMarketItemsRefreshFailed = delegate { };
			OnBillingNotSupported = delegate { };
			OnUnexpectedStoreError = delegate { };
			OnIabServiceStarted = delegate { };
			OnIabServiceStopped = delegate { };
		}

		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = delegate { };
		public static Action<string> OnMarketItemsRefreshFailed = delegate { };
		public static Action OnBillingNotSupported = delegate { };
		public static Action<int> OnUnexpectedStoreError = delegate { };
		public static Action OnIabServiceStarted = delegate { };
		public static Action OnIabServiceStopped = delegate { };
	}
}
