// Stand-in for the Soomla store SDK (Soomla.Store.StoreEvents): the store's events, as static
// delegates that the game adds its handlers to and the stand-in store raises.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreEvents
	{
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
