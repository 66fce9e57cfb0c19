using System.Collections.Generic;

namespace DRADAFEN
{
	/// <summary>
	/// Hands out the packages the store sells, all of them or those of one shop, paying status and
	/// offer.
	/// </summary>
	public interface IProductProvider
	{
		ICollection<CurrencyPackage> GetAllPackages();

		ICollection<CurrencyPackage> GetPackages( ShopType type, PayingStatus target, OfferType offer );

		/// <summary>
		/// As GetPackages, keeping only the packages that are valid now.
		/// </summary>
		ICollection<CurrencyPackage> GetValidPackages( ShopType type, PayingStatus target, OfferType offer );

		/// <summary>
		/// Null when the sku is not known.
		/// </summary>
		CurrencyPackage GetPackage( string sku );
	}
}
