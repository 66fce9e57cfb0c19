using UnityEngine;
using Jalbelio.Currencies;
using Jalbelio.Currencies.Converters;
using Jalbelio.Events;
using DRADAFEN;

/// <summary>
/// The piggy bank balance, kept in PlayerPrefs and answering the CurrenciesChannel events for
/// Currency.PiggyBank; the converter of piggy bank into diamonds; and how many piggy bank packages
/// were bought today (a purchase that went through the market, validated or not).
/// </summary>
public class PiggyBankManager : CurrencyBalance<Currency.PiggyBank>
{
	private const string purchaseDayKey = "piggybank_purchase_day";
	private const string purchaseNumberKey = "piggybank_purchase_number";

	public ICurrencyConverter converter;

	public PiggyBankManager(ICurrencyConverter converter) : base(CurrencyName.PiggyBank, 0)
	{
		this.converter = converter;
		EventBus.Instance.AddListener<IAPChannel.PurchaseEnd>(this, AtPurchaseEnd);
	}

	public int GetPiggyBankPurchaseNumber()
	{
		return PlayerPrefs.GetString(purchaseDayKey, "") == Today() ? PlayerPrefs.GetInt(purchaseNumberKey, 0) : 0;
	}

	private void AtPurchaseEnd(IAPChannel.PurchaseEnd e)
	{
		if (e.package.currencyType != CurrencyName.PiggyBank || (e.result != PurchaseResult.success && e.result != PurchaseResult.notValid))
		{
			return;
		}
		int number = GetPiggyBankPurchaseNumber() + 1;
		PlayerPrefs.SetString(purchaseDayKey, Today());
		PlayerPrefs.SetInt(purchaseNumberKey, number);
	}

	private static string Today()
	{
		return System.DateTime.Now.ToString("yyyy-MM-dd");
	}
}
