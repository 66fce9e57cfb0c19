/*
 * Keeps every split test Magic package in one catalogue and exposes only those listed for the
 * active packages group. The constructor subscribes to split test data updates and to the
 * SplitTestsManager provider request, both ending in UpdateResource storing the group name. It
 * then registers the tow_1_test_1 packages and their per-group SKU lists. GetValidPackages applies
 * the shop, paying status and offer filters, then drops packages whose SKU is not in the active
 * group's list, so until a known group name arrives nothing is returned.
 */
using System.Collections.Generic;
using Jalbelio.Events;
using static Jalbelio.Events.StickyChannel;
using Jalbelio.SplitTests;
using UnityEngine;
using static Jalbelio.SplitTests.SplitTestChannel;

namespace DRADAFEN
{
	public class DefaultSplittestPackages : DefaultCurrencyPackagesBase
	{
		/// <summary>
		/// Name of the active packages group; null until the first split test update, and replaced
		/// on every update.
		/// </summary>
		protected string currentResourceValue;

		/// <summary>
		/// Maps a group name such as tow1_test1_v1 to the SKUs that group exposes; a package must
		/// be registered in packageDict and listed here to be returned.
		/// </summary>
		protected Dictionary<string, List<string> > skusPerResourceValue = new Dictionary<string, List<string> >();

		static DefaultSplittestPackages _instance = null;

		public static DefaultSplittestPackages Instance
		{
			get {
				if( _instance == null ) {
					_instance = new DefaultSplittestPackages();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Because AddTOW1Test1Packages is virtual, an override of it runs before any subclass
		/// constructor body.
		/// </summary>
		public DefaultSplittestPackages()
		{
			// get info from other split tests the game uses:
			EventBus.Instance.AddListener<Jalbelio.SplitTests.SplitTestChannel.SplitTestDataUpdate>(
				this, AtSplitTestUpdate );
			EventBus.Instance.AddListener< ProviderRequestAsync<SplitTestsManager> >(
				this, AtSplitTestManager );

			// add any split test packages. Usually only used for products up to and including TOW1. Safer to store them locally than rely on
			// an offline download being done when a split test with new products goes live.
			AddTOW1Test1Packages();
		}

		// define all products for the tow_1_test_1 splittest here.
		protected virtual void AddTOW1Test1Packages()
		{
			// AddMagicPackage throws on a repeated SKU, so no SKU may be added by both the v1 and
			// v2 blocks.
			AddMagicPackage("1_magic_2_new", 	PayingStatus.any, OfferType.none, new List<ShopType>( ) { ShopType.newGameShop }, false, null );
			AddMagicPackage("1_magic_2", 		PayingStatus.nonPayer, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null);
			AddMagicPackage("5_magic_10",		PayingStatus.nonPayer, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null);
			AddMagicPackage("2_magic_4", 		PayingStatus.dolphin, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null);
			AddMagicPackage("10_magic_20", 		PayingStatus.dolphin, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null);
			AddMagicPackage("20_magic_20", 		PayingStatus.dolphin, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null);
			// A listed SKU that has no registered package simply matches nothing in
			// GetValidPackages.
			this.skusPerResourceValue["tow1_test1_v1"] = new List<string>() { "1_magic_2_new",
				"1_magic_2", "5_magic_10", "10_magic_10","2_magic_4", "10_magic_20", "20_magic_20" };

			AddMagicPackage("1_magic_1", 		PayingStatus.any, OfferType.none, new List<ShopType>( ) { ShopType.newGameShop }, false, null );
			AddMagicPackage("2_magic_2", 		PayingStatus.nonPayer, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null);
			AddMagicPackage("10_magic_10",		PayingStatus.nonPayer, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null);
			AddMagicPackage("20_magic_10",		PayingStatus.nonPayer, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null);
			AddMagicPackage("4_magic_4", 		PayingStatus.dolphin, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null);
			AddMagicPackage("40_magic_20", 		PayingStatus.dolphin, OfferType.none, new List<ShopType>() { ShopType.defaultShop }, false, null);
			this.skusPerResourceValue["tow1_test1_v2"] = new List<string>() { "1_magic_1",
				 "2_magic_2", "10_magic_10", "20_magic_10", "4_magic_4", "20_magic_20", "40_magic_20" };

		}

		private void AddMagicPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList, bool isFree = false, IEnumerable<CurrencyPackage.TagType> tags = null )
		{
			if( packageDict == null ) {
				packageDict = new Dictionary<string, CurrencyPackage>();
			}

			if( !packageDict.ContainsKey( sku ) ) {
				packageDict.Add( sku, GetMagicPackage( sku, target, type, shopTypeList, isFree, tags ) );
			} else {
				throw new UnityException( "Trying to insert packages with already existing SKU" + sku );
			}
		}

		private CurrencyPackage GetMagicPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList, bool isFree = false, IEnumerable<CurrencyPackage.TagType> tags = null )
		{
			return new MagicPackage( sku, target, type, shopTypeList, isFree, tags );
		}

		/**
		 * @brief return a list of packages for a given ShopType, PayingStatus and OfferType.
		 */
		public override ICollection<CurrencyPackage> GetValidPackages(ShopType type, PayingStatus target, OfferType offer) {
			List<CurrencyPackage> valid = new List<CurrencyPackage>();
			foreach( CurrencyPackage package in packageDict.Values ) {
				//check for whether shop type applies
				if ( type != ShopType.All && !package.GetShopType().Contains(type) ) {
					continue;
				}
				//check for whether paying status or user type applies, 
				//applies also for shop types where its either welcomeOffer or newGame okay
				if( target != PayingStatus.any && !UserMatchShop( target, package.GetTargetUser(), type )) {
					continue;
				}
				//check for whether offertype applies
				if (offer != OfferType.none && package.GetOfferType() != offer ) {
					continue;
				}

				// The short-circuit order matters: DoesContainSku indexes skusPerResourceValue
				// directly and would throw KeyNotFoundException for an unknown group. With group
				// tow1_test1_v2, "2_magic_2" passes this check but "1_magic_2" does not.
				if ( string.IsNullOrEmpty( this.currentResourceValue ) || !this.skusPerResourceValue.ContainsKey( this.currentResourceValue ) || !this.DoesContainSku( package ) ) {
					continue;
				}

				if( package.IsValid() ) {
					valid.Add( package );
				}
			}
			return valid;
		}

		private bool DoesContainSku( CurrencyPackage package ) {

			// Scans the active group's SKUs in order; the caller must already have confirmed that
			// the group key exists.
			foreach( string sku in this.skusPerResourceValue[this.currentResourceValue] ) {
				string suffix = string.Empty; // may need this if multiple signals trigger same set of split test packages. Not supported.
				// suffix is always empty, so this is an exact, case-sensitive SKU comparison.
				if( ( sku + suffix ) == package.GetSku() ) {
					return true;
				}
			}
			return false;
		}

		protected void AtSplitTestUpdate( SplitTestDataUpdate ev ) {
			this.UpdateResource( ev.data );
		}

		protected void AtSplitTestManager( ProviderRequestAsync<SplitTestsManager> ev ) {
			// Before the manager has data, the group is left unchanged.
			if( !ev.instance.HasData() ) {
				return;
			}
			this.UpdateResource( ev.instance.GetCurrentData() );
		}

		protected void UpdateResource( SplitTestServerData res ) {
			// Overwrites the group on every update, so a later update with an empty value hides
			// all split test packages again.
			this.currentResourceValue = res.GetValueFor( "packages_group", null ).AsString;
			if(Debug.isDebugBuild) {
				if( string.IsNullOrEmpty( this.currentResourceValue ) ) {
					this.Log( "No packages group activated." );
				} else {
					this.Log( "Received packages " + this.currentResourceValue );
				}

			}
		}
	}
}
