using UnityEngine.UI;
using Jalbelio.Base;
using Jalbelio.Currencies;
using Jalbelio.Events;

namespace Jalbelio.Coins
{
	/// <summary>
	/// Shows the coin balance, and the new balance each time it changes.
	/// </summary>
	public class CoinBalanceViewModel : MHBehaviour
	{
		public Text balanceText;

		private void Start()
		{
			base.Start();
			EventBus.Instance.AddListener<CurrenciesChannel.CurrencyQuantityHasBeenUpdated<Currency.Coins>>(this, e => balanceText.text = e.newValue.ToString());
			EventBus.Instance.Publish(new CurrenciesChannel.GetAvailableCurrency<Currency.Coins>(quantity => balanceText.text = quantity.ToString()));
		}

		private void OnDestroy()
		{
			EventBus.Instance.RemoveAllListeners(this);
		}
	}
}
