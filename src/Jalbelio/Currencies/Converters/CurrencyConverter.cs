using UnityEngine;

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
	}
}
