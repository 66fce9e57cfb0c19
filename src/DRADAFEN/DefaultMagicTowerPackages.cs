/*
 * Lazily created singleton catalogue of tower Magic packages, keyed by SKU. It holds one package
 * for the new-game shop, one default-shop package for any paying status, and two each for
 * non-payers and dolphins. Unlike the other default catalogues, adding a SKU that already exists
 * throws instead of being skipped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRADAFEN
{
	public class DefaultMagicTowerPackages : DefaultCurrencyPackagesBase
	{

		static DefaultMagicTowerPackages _instance = null;

		public static DefaultMagicTowerPackages Instance {
			get {
				if( _instance == null ) {
					_instance = new DefaultMagicTowerPackages();
				}
				return _instance;
			}
		}

		public DefaultMagicTowerPackages ()
		{
			AddMagicPackage( "1_magic_1", PayingStatus.any, OfferType.none, new List<ShopType>() { ShopType.newGameShop }, false, null );

			AddMagicPackage( "20_magic_10", PayingStatus.any, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null );

			AddMagicPackage( "2_magic_2", PayingStatus.nonPayer, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null );
			AddMagicPackage( "10_magic_5", PayingStatus.nonPayer, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null );

			AddMagicPackage( "4_magic_4", PayingStatus.dolphin, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null );
			AddMagicPackage( "40_magic_20", PayingStatus.dolphin, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null );
		}

		private void AddMagicPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList, bool isFree = false, IEnumerable<CurrencyPackage.TagType> tags = null )
		{
			if( packageDict == null ) {
				packageDict = new Dictionary<string, CurrencyPackage>();
			}

			// Registering "2_magic_2" twice would throw a UnityException whose message ends with
			// that SKU, aborting the constructor so _instance stays null.
			if( !packageDict.ContainsKey( sku ) ) {
				packageDict.Add( sku, GetMagicPackage( sku, target, type, shopTypeList, isFree, tags ) );
			} else {
				throw new UnityException( "Trying to insert packages with already existing SKU" + sku );
			}
		}

		private CurrencyPackage GetMagicPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList, bool isFree = false, IEnumerable<CurrencyPackage.TagType> tags = null )
		{
			// Tags pass through as given; every call here supplies null.
			return new MagicPackage( sku, target, type, shopTypeList, isFree, tags );
		}
	}
}
