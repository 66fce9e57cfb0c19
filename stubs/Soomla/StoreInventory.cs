// Stand-in for the Soomla store SDK (Soomla.Store.StoreInventory): buying an item of the store
// assets answers unpaid, as a cancelled market purchase. Only a test may make it answer paid.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public static class StoreInventory
	{
		/// <summary>
		/// False in the game: every purchase is cancelled. Only tests set it, to have the market
		/// answer paid with a receipt.
		/// </summary>
		public static bool answerPaidForTests;

		private static int orders;

		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = null;
			if (SoomlaStore.assets != null)
			{
				foreach (VirtualCurrencyPack pack in SoomlaStore.assets.GetCurrencyPacks())
				{
					if (pack != null && pack.ItemId == itemId)
					{
						item = pack;
						break;
					}
				}
			}
			if (item == null)
			{
				Debug.LogError("Soomla stand-in: no item " + itemId + " to buy");
				StoreEvents.OnUnexpectedStoreError(0);
				return;
			}
			if (!answerPaidForTests)
			{
				Debug.Log("Soomla stand-in: purchase of " + itemId + " answers unpaid");
				StoreEvents.OnMarketPurchaseCancelled(item);
				return;
			}
			orders++;
			Dictionary<string, string> receipt = new Dictionary<string, string>()
			{
				{ "orderId", "test-order-" + orders },
				{ "purchaseToken", "test-token-" + orders }
			};
			Debug.Log("Soomla stand-in: purchase of " + itemId + " answers paid");
			StoreEvents.OnMarketPurchase(item, "", receipt);
		}
	}
}
