/*
 * Lazily created singleton catalogue of PiggyBank packages keyed by SKU, with three packages
 * offered to any paying status in both the zero and default shops. The AddPackage overloads create
 * the dictionary on demand and ignore a SKU that is already present, so the first registration
 * wins. The private GetPiggyBankPackage overloads build PiggyBankPackage objects, passing either
 * null tags or a single-tag list.
 */
using System.Collections.Generic;

namespace DRADAFEN
{
	public class DefaultPiggyBankPackages : DefaultCurrencyPackagesBase
	{
		static DefaultPiggyBankPackages _instance = null;

		public static DefaultPiggyBankPackages Instance
		{
			get {
				if( _instance == null ) {
					_instance = new DefaultPiggyBankPackages();
				}
				return _instance;
			}
		}

		public DefaultPiggyBankPackages ()
		{
			AddPackage( "1_piggybank_2", PayingStatus.any, OfferType.none, new List<ShopType>() { ShopType.zeroShop, ShopType.defaultShop } );
			AddPackage( "2_piggybank_5", PayingStatus.any, OfferType.none, new List<ShopType>() { ShopType.zeroShop, ShopType.defaultShop } );
			AddPackage( "3_piggybank_10", PayingStatus.any, OfferType.none, new List<ShopType>() { ShopType.zeroShop, ShopType.defaultShop } );
		}

		public void AddPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList )
		{
			if( packageDict == null ) {
				packageDict = new Dictionary<string, CurrencyPackage>();
			}

			if( !packageDict.ContainsKey( sku ) ) {
				// new package, just insert it
				packageDict.Add( sku, GetPiggyBankPackage( sku, target, type, shopTypeList ) );
			}
		}

		/// <summary>
		/// Only this overload carries the free flag and a tag; the constructor uses the
		/// four-argument form, so its packages are not free and have no tags.
		/// </summary>
		public void AddPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList, bool isFree, CurrencyPackage.TagType tag )
		{
			if( packageDict == null ) {
				packageDict = new Dictionary<string, CurrencyPackage>();
			}

			if( !packageDict.ContainsKey( sku ) ) {
				// new package, just insert it
				packageDict.Add( sku, GetPiggyBankPackage( sku, target, type, shopTypeList, isFree, tag ) );
			}
		}

		private CurrencyPackage GetPiggyBankPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList, bool isFree = false )
		{
			// isFree falls back to false when called from the four-argument AddPackage.
			return new PiggyBankPackage( sku, target, type, shopTypeList, isFree, null );
		}

		private CurrencyPackage GetPiggyBankPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList, bool isFree, CurrencyPackage.TagType tag )
		{
			return new PiggyBankPackage( sku, target, type, shopTypeList, isFree, new List<CurrencyPackage.TagType>() { tag } );
		}
	}
}
