// Stand-in for the Soomla store SDK (Soomla.Store.SoomlaStore): initializing with the game's store
// assets makes one market item per currency pack sold on the market, then reports the store
// initialized and the market items refreshed. The billing service starts and stops at once.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public static class SoomlaStore
	{
		internal static IStoreAssets assets;

		public static void Initialize(IStoreAssets storeAssets)
		{
			assets = storeAssets;
			List<MarketItem> items = new List<MarketItem>();
			foreach (VirtualCurrencyPack pack in storeAssets.GetCurrencyPacks())
			{
				PurchaseWithMarket market = pack == null ? null : pack.PurchaseType as PurchaseWithMarket;
				if (market != null)
				{
					market.MarketItem.MarketTitle = pack.Name;
					items.Add(market.MarketItem);
				}
			}
			Debug.Log("Soomla stand-in: store initialized with " + items.Count + " market items");
			StoreEvents.OnSoomlaStoreInitialized();
			StoreEvents.OnMarketItemsRefreshFinished(items);
		}

		public static void StartIabServiceInBg()
		{
			StoreEvents.OnIabServiceStarted();
		}

		public static void StopIabServiceInBg()
		{
			StoreEvents.OnIabServiceStopped();
		}
	}
}
