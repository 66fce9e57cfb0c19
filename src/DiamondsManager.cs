using Jalbelio.Base;
using Jalbelio.Currencies;
using Jalbelio.Currencies.Converters;

/// <summary>
/// The diamonds balance, kept in PlayerPrefs and answering the CurrenciesChannel events for
/// Currency.Diamonds, and the converter of diamonds into magic that the build carries (null when none).
/// </summary>
public class DiamondsManager : CurrencyBalance<Currency.Diamonds>
{
	public DiamondsManager() : base(CurrencyName.Diamonds, 0)
	{
	}

	public ICurrencyConverter converter
	{
		get
		{
			ConverterDiamondsToMagicMHModule module = GetMHModule<ConverterDiamondsToMagicMHModule>();
			return module == null ? null : module.currencyConverter;
		}
	}

	public int GetAvailableDiamonds()
	{
		return GetAvailable();
	}
}
