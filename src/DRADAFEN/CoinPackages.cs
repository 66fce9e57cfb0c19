using System.Collections.Generic;

namespace DRADAFEN
{
	/// <summary>
	/// The coin packages a program's settings name (IAPMHModule coin_packages), for any user in the
	/// default shop.
	/// </summary>
	public class CoinPackages : DefaultCurrencyPackagesBase
	{
		public CoinPackages( IEnumerable<string> skus )
		{
			packageDict = new Dictionary<string, CurrencyPackage>();
			foreach( string sku in skus ) {
				packageDict.Add( sku, new CoinPackage( sku, PayingStatus.any, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null ) );
			}
		}
	}
}
