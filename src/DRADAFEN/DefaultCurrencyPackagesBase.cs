using System.Collections.Generic;
using Jalbelio.Base;

namespace DRADAFEN
{
	/// <summary>
	/// A product provider holding its packages by sku. A query keeps the packages of the shop type,
	/// the paying status and the offer asked for.
	/// </summary>
	public class DefaultCurrencyPackagesBase : MHModel, IProductProvider
	{
		protected Dictionary<string, CurrencyPackage> packageDict;

		public virtual ICollection<CurrencyPackage> GetAllPackages()
		{
			return packageDict.Values;
		}

		public virtual ICollection<CurrencyPackage> GetPackages( ShopType type, PayingStatus target, OfferType offer )
		{
			List<CurrencyPackage> packages = new List<CurrencyPackage>();
			foreach( CurrencyPackage package in packageDict.Values ) {
				if( Matches( package, type, target, offer ) ) {
					packages.Add( package );
				}
			}
			return packages;
		}

		public virtual ICollection<CurrencyPackage> GetValidPackages( ShopType type, PayingStatus target, OfferType offer )
		{
			List<CurrencyPackage> packages = new List<CurrencyPackage>();
			foreach( CurrencyPackage package in packageDict.Values ) {
				if( Matches( package, type, target, offer ) && package.IsValid() ) {
					packages.Add( package );
				}
			}
			return packages;
		}

		public CurrencyPackage GetPackage( string sku )
		{
			CurrencyPackage package;
			packageDict.TryGetValue( sku, out package );
			return package;
		}

		/// <summary>
		/// ShopType.All, PayingStatus.any and OfferType.none ask for every shop, status and offer.
		/// </summary>
		protected bool Matches( CurrencyPackage package, ShopType type, PayingStatus target, OfferType offer )
		{
			if( type != ShopType.All && !package.GetShopType().Contains( type ) ) {
				return false;
			}
			if( target != PayingStatus.any && !UserMatchShop( target, package.GetTargetUser(), type ) ) {
				return false;
			}
			if( offer != OfferType.none && package.GetOfferType() != offer ) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Packages for any user, and every package of the welcome and new-game shops, suit every user;
		/// dolphins get the dolphin packages, and non-payers and regular payers the non-payer ones.
		/// </summary>
		protected bool UserMatchShop( PayingStatus target, PayingStatus packageTarget, ShopType type )
		{
			if( packageTarget == PayingStatus.any || type == ShopType.welcomeShop || type == ShopType.newGameShop ) {
				return true;
			}
			if( target == PayingStatus.dolphin ) {
				return packageTarget == PayingStatus.dolphin;
			}
			return packageTarget == PayingStatus.nonPayer;
		}
	}
}
