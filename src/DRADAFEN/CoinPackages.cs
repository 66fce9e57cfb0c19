using System.Collections.Generic;
using Jalbelio.Coins;
using Jalbelio.Events;

namespace DRADAFEN
{
	/// <summary>
	/// The coin packages a program's settings name (IAPMHModule coin_packages), for any user in the
	/// default shop, with the daily free coins of the CoinManager.
	/// </summary>
	public class CoinPackages : DefaultCurrencyPackagesBase
	{
		public CoinPackages( IEnumerable<string> skus )
		{
			packageDict = new Dictionary<string, CurrencyPackage>();
			foreach( string sku in skus ) {
				packageDict.Add( sku, new CoinPackage( sku, PayingStatus.any, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null ) );
			}
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<CoinManager>>( this, e => {
				DailyFreeCoinsPackage free = new DailyFreeCoinsPackage( GetMHModule<CoinsMHModule>().daily_free_quantity.AsInt, e.instance.GetDailyCooldown() );
				packageDict[ free.GetSku() ] = free;
			} );
		}
	}
}
