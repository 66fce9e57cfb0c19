/*
 * Diamonds inside a package; granting announces the amount on the event bus instead of changing a
 * balance.
 */
using Jalbelio.Events;
using Jalbelio.Currencies;

namespace DRADAFEN
{
	/// <summary>
	/// A quantity of diamonds.
	/// </summary>
	public class DiamondProduct : Product
	{
		public DiamondProduct( int quantity ) : base( quantity )
		{
		}

		public override void Grant()
		{
			// The source is always Purchase.
			EventBus.Instance.Publish( new CurrenciesChannel.UpdateCurrencyQuantity<Currency.Diamonds>( quantity, CurrencyUpdateSource.Purchase ) );
		}
	}
}
