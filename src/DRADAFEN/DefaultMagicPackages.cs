/*
 * Holds a lazily created singleton catalogue of Magic currency packages, keyed by SKU in the
 * inherited packageDict. The constructor first tries to add the daily free package, then registers
 * paid packages per paying status and shop type, some tagged as most popular or best value. Both
 * AddPackage overloads create the dictionary on demand and keep the first package for a SKU, so a
 * repeated SKU is ignored rather than replaced. Packages are built by the private GetMagicPackage
 * overloads, which differ only in how tags are passed.
 */
using System.Collections.Generic;
using Jalbelio.Base;

namespace DRADAFEN
{
	public class DefaultMagicPackages : DefaultCurrencyPackagesBase
	{
		static DefaultMagicPackages _instance = null;

		/// <summary>
		/// Created on first access, which is when the constructor fills the catalogue.
		/// </summary>
		public static DefaultMagicPackages Instance
		{
			get {
				if( _instance == null ) {
					_instance = new DefaultMagicPackages();
				}
				return _instance;
			}
		}

		public DefaultMagicPackages ()
		{
			// Runs before the paid packages are added; if the free daily offer is inactive,
			// nothing is inserted here.
			AddDailyFreePackage();

			AddPackage( "4_magic_1", PayingStatus.nonPayer, OfferType.none, new List<ShopType>() { ShopType.welcomeShop } );

			AddPackage( "4_magic_5", PayingStatus.nonPayer, OfferType.none, new List<ShopType>() { ShopType.zeroShop, ShopType.defaultShop } );
			AddPackage( "10_magic_10", PayingStatus.nonPayer, OfferType.none, new List<ShopType>() { ShopType.zeroShop, ShopType.defaultShop },
				false, CurrencyPackage.TagType.MostPopular );
			AddPackage( "65_magic_40", PayingStatus.nonPayer, OfferType.none, new List<ShopType>() { ShopType.zeroShop, ShopType.defaultShop },
				false, CurrencyPackage.TagType.BestValue );

			AddPackage( "16_magic_20", PayingStatus.dolphin, OfferType.none, new List<ShopType>() { ShopType.zeroShop, ShopType.defaultShop });
			AddPackage( "40_magic_40", PayingStatus.dolphin, OfferType.none, new List<ShopType>() { ShopType.zeroShop, ShopType.defaultShop },
				false, CurrencyPackage.TagType.MostPopular );
			AddPackage( "160_magic_95", PayingStatus.dolphin, OfferType.none, new List<ShopType>() { ShopType.zeroShop, ShopType.defaultShop },
				false, CurrencyPackage.TagType.BestValue );

			AddPackage( "1_magic_2", PayingStatus.nonPayer, OfferType.none, new List<ShopType>() { ShopType.defaultShop } );
			AddPackage( "25_magic_20", PayingStatus.nonPayer, OfferType.none, new List<ShopType>() { ShopType.defaultShop } );

			AddPackage( "5_magic_10", PayingStatus.dolphin, OfferType.none, new List<ShopType>() { ShopType.defaultShop } );
			AddPackage( "75_magic_60", PayingStatus.dolphin, OfferType.none, new List<ShopType>() { ShopType.defaultShop } );

			// Offered to every paying status, but only in the narrowLoss shop.
			AddPackage( "1_magic_2_extratime_2", PayingStatus.any, OfferType.none, new List<ShopType>() { ShopType.narrowLoss } );
		}

		public void AddPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList )
		{
			if( packageDict == null ) {
				packageDict = new Dictionary<string, CurrencyPackage>();
			}

			// A duplicate SKU is skipped silently, so the first registration wins.
			if( !packageDict.ContainsKey( sku ) ) {
				// new package, just insert it
				packageDict.Add( sku, GetMagicPackage( sku, target, type, shopTypeList ) );
			}
		}

		public void AddPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList, bool isFree, CurrencyPackage.TagType tag )
		{
			if( packageDict == null ) {
				packageDict = new Dictionary<string, CurrencyPackage>();
			}

			if( !packageDict.ContainsKey( sku ) ) {
				// new package, just insert it
				packageDict.Add( sku, GetMagicPackage( sku, target, type, shopTypeList, isFree, tag ) );
			}
		}

		public void AddDailyFreePackage()
		{
			if( packageDict == null ) {
				packageDict = new Dictionary<string, CurrencyPackage>();
			}

			MagicMHModule module = MHModel.GetMHModule<MagicMHModule>();
			// Skips the free package when the Magic module is missing or disabled, or when it
			// reports its free daily offer as inactive.
			if( module == null || module.enabled.AsBool == false || !module.IsFreeDailyActive() ) {
				return;
			}

			DailyFreeMagicPackage freePackage = new DailyFreeMagicPackage( PayingStatus.any );
			// Uses Add rather than the ContainsKey guard of AddPackage, so a free package whose
			// SKU is already present would throw.
			packageDict.Add( freePackage.GetSku(), freePackage );
		}

		private CurrencyPackage GetMagicPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList, bool isFree = false )
		{
			// Untagged packages get a null tag list rather than an empty one.
			return new MagicPackage( sku, target, type, shopTypeList, isFree, null );
		}

		private CurrencyPackage GetMagicPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList, bool isFree, CurrencyPackage.TagType tag )
		{
			// Wraps the single tag in a one-element list, so BestValue becomes { BestValue }.
			return new MagicPackage( sku, target, type, shopTypeList, isFree, new List<CurrencyPackage.TagType>() { tag } );
		}
	}
}
