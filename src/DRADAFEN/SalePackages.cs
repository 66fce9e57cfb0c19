using System.Collections.Generic;

namespace DRADAFEN
{
	/// <summary>
	/// The magic packages a sale offers, as the program's settings name them (IAPMHModule
	/// sale_packages), for any user in the sale shop.
	/// </summary>
	public class SalePackages : DefaultCurrencyPackagesBase
	{
		public SalePackages( IEnumerable<string> skus )
		{
			packageDict = new Dictionary<string, CurrencyPackage>();
			foreach( string sku in skus ) {
				packageDict.Add( sku, new MagicPackage( sku, PayingStatus.any, OfferType.sale, new List<ShopType>() { ShopType.sale }, false, null ) );
			}
		}
	}
}
