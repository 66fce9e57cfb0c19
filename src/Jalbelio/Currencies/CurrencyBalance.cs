/*
 * Keeps one currency's balance as an int in PlayerPrefs, under a key made from its name, and
 * serves that currency's CurrenciesChannel events on the global bus. The constructor seeds a first
 * run, then adds its listeners. Changes go through Update, which adds a signed delta, answers the
 * caller's callback and then publishes the old and new values.
 */
using UnityEngine;
using Jalbelio.Base;
using Jalbelio.Events;

namespace Jalbelio.Currencies
{
	/// <summary>
	/// Keeps the balance of one currency in PlayerPrefs and answers the CurrenciesChannel events for
	/// it. On the first run the balance starts at the starting quantity.
	/// </summary>
	public class CurrencyBalance<T> : MHModel where T : Currency
	{
		private readonly CurrencyName currencyName;
		private readonly string prefsKey;

		public CurrencyBalance(CurrencyName currencyName, int startingQuantity)
		{
			this.currencyName = currencyName;
			prefsKey = "currency_balance_" + currencyName;

			if (!PlayerPrefs.HasKey(prefsKey))
			{
				// Writing 0 first makes the starting quantity an add to zero, so a first run with
				// startingQuantity 500 publishes CurrencyQuantityHasBeenUpdated from 0 to 500.
				PlayerPrefs.SetInt(prefsKey, 0);
				Update(startingQuantity, CurrencyUpdateSource.StartingAmount, null);
			}

			EventBus.Instance.AddListener<CurrenciesChannel.UpdateCurrencyQuantity<T>>(this, e => Update(e.quantity, e.source, e.callback));
			EventBus.Instance.AddListener<CurrenciesChannel.CheckAvailableCurrency<T>>(this, e => e.callback(GetAvailable() >= e.amountToCheck));
			EventBus.Instance.AddListener<CurrenciesChannel.GetAvailableCurrency<T>>(this, e => e.callback(GetAvailable()));
			// Name-based requests go to every balance on the bus; only the one whose name matches
			// answers, and the others ignore it.
			EventBus.Instance.AddListener<CurrenciesChannel.GetAvailableCurrencyByName>(this, e =>
			{
				if (e.currency == currencyName)
				{
					e.callback(GetAvailable());
				}
			});
			EventBus.Instance.AddListener<CurrenciesChannel.SetAvailableCurrencyByName>(this, e =>
			{
				if (e.currency == currencyName)
				{
					// Writes the balance directly, with no callback and no
					// CurrencyQuantityHasBeenUpdated event, unlike Update.
					PlayerPrefs.SetInt(prefsKey, e.quantity);
				}
			});
		}

		public int GetAvailable()
		{
			return PlayerPrefs.GetInt(prefsKey);
		}

		private void Update(int quantity, CurrencyUpdateSource source, CurrenciesChannel.UserAvailableCurrency callback)
		{
			int oldValue = GetAvailable();
			// The quantity is added as a delta: with a balance of 120, a quantity of -50 leaves
			// 70.
			PlayerPrefs.SetInt(prefsKey, oldValue + quantity);
			Log(currencyName + ": " + oldValue + " -> " + GetAvailable() + " (" + source + ")");

			if (callback != null)
			{
				callback(GetAvailable());
			}
			EventBus.Instance.Publish(new CurrenciesChannel.CurrencyQuantityHasBeenUpdated<T>(oldValue, GetAvailable(), source));
		}
	}
}
