/*
 * Coins inside a package; granting announces the amount on the event bus instead of changing a
 * balance.
 */
using Jalbelio.Events;
using Jalbelio.Currencies;

namespace DRADAFEN
{
	/// <summary>
	/// A quantity of coins.
	/// </summary>
	public class CoinProduct : Product
	{
		public CoinProduct( int quantity ) : base( quantity )
		{
		}

		public override void Grant()
		{
			// The source is always Purchase.
			EventBus.Instance.Publish( new CurrenciesChannel.UpdateCurrencyQuantity<Currency.Coins>( quantity, CurrencyUpdateSource.Purchase ) );
		}
	}
}
