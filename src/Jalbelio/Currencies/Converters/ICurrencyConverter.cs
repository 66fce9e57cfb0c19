namespace Jalbelio.Currencies.Converters
{
	/// <summary>
	/// A converter of one currency into another, whatever the two currencies are.
	/// </summary>
	public interface ICurrencyConverter
	{
		CurrencyConverterLoggingDictionary GetLogDictionary();

		bool CanConvertAtLeastOne(int fromQuantity);

		int Convert(int fromQuantity);
	}
}
