using UnityEngine;
using Jalbelio.Events;

namespace Jalbelio.Currencies.Converters
{
	/// <summary>
	/// Converts From into To at a rate: a quantity q of From gives q * rate of To, rounded down.
	/// </summary>
	public class CurrencyConverter<From, To> : ICurrencyConverter where From : Currency where To : Currency
	{
		private readonly float rate;
		private readonly CurrencyConverterLoggingDictionary logDictionary;

		public CurrencyConverter(float rate, CurrencyConverterLoggingDictionary logDictionary)
		{
			this.rate = rate;
			this.logDictionary = logDictionary;
		}

		public CurrencyConverterLoggingDictionary GetLogDictionary()
		{
			return logDictionary;
		}

		public bool CanConvertAtLeastOne(int fromQuantity)
		{
			return Mathf.FloorToInt(fromQuantity * rate) >= 1;
		}

		/// <summary>
		/// Takes fromQuantity of From and adds what it gives of To, and reports the conversion; the
		/// balances stay when it gives none. Returns the quantity of To added.
		/// </summary>
		public int Convert(int fromQuantity)
		{
			int toQuantity = Mathf.FloorToInt(fromQuantity * rate);
			if (toQuantity < 1)
			{
				return 0;
			}
			EventBus.Instance.Publish(new CurrenciesChannel.UpdateCurrencyQuantity<From>(-fromQuantity, CurrencyUpdateSource.Conversion));
			EventBus.Instance.Publish(new CurrenciesChannel.UpdateCurrencyQuantity<To>(toQuantity, CurrencyUpdateSource.Conversion));
			EventBus.Instance.Publish(new CurrenciesChannel.CurrencyWasConverted<From, To>(fromQuantity, toQuantity, logDictionary));
			return toQuantity;
		}
	}
}
