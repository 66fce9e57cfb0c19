using Jalbelio.Currencies;

/// <summary>
/// The magic balance, kept in PlayerPrefs and answering the CurrenciesChannel events for
/// Currency.Magic.
/// </summary>
public class MagicManager : CurrencyBalance<Currency.Magic>
{
	public MagicManager() : base(CurrencyName.Magic, 0)
	{
	}

	public int GetAvailableMagic()
	{
		return GetAvailable();
	}
}
