// Stand-in for the Soomla store SDK (Soomla.Store.StoreInventory): buying an item of the store
// assets answers unpaid, as a cancelled market purchase, later in the frame as the market answers. Only a test may make it answer paid, with a
// receipt signed as the game server stand-in checks it.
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
				PlayerLoop.Answer(() => StoreEvents.OnMarketPurchaseCancelled(item));
				return;
			}
			orders++;
			string orderId = "test-order-" + orders, token = "test-token-" + orders;
			string originalJson = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + itemId + "\",\"purchaseToken\":\"" + token + "\"}";
			Dictionary<string, string> receipt = new Dictionary<string, string>()
			{
				{ "orderId", orderId },
				{ "purchaseToken", token },
				{ "originalJson", originalJson },
				{ "signature", GameServer.LocalServer.Sign(originalJson) }
			};
			Debug.Log("Soomla stand-in: purchase of " + itemId + " answers paid");
			PlayerLoop.Answer(() => StoreEvents.OnMarketPurchase(item, "", receipt));
		}
	}
}
