/*
 * Magic inside a package; granting announces the amount on the event bus instead of changing a
 * balance.
 */
using Jalbelio.Events;
using Jalbelio.Currencies;

namespace DRADAFEN
{
	/// <summary>
	/// A quantity of magic.
	/// </summary>
	public class MagicProduct : Product
	{
		public MagicProduct( int quantity ) : base( quantity )
		{
		}

		public override void Grant()
		{
			// The source is always Purchase.
			EventBus.Instance.Publish( new CurrenciesChannel.UpdateCurrencyQuantity<Currency.Magic>( quantity, CurrencyUpdateSource.Purchase ) );
		}
	}
}
