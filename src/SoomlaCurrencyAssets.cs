/*
 * Supplies the Soomla store with its currencies, category and currency packs, and answers package
 * queries by merging the results of the product providers from IAPMHModule. The private
 * constructor runs on first access of Instance. It fetches providers and currencies from the
 * module, then builds one VirtualCurrencyPack per package. Package lookups ask each provider in
 * list order, and GetPackage returns the first match. GetGoods returns an empty array and
 * GetCategories returns the General category alone.
 */
using Jalbelio.Events;
using Soomla.Store;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Soomla;
using Jalbelio.Base;
using Jalbelio.Utils;
using DRADAFEN;

public class SoomlaCurrencyAssets : MHModel, IProductProvider, IStoreAssets
{
	protected List<IProductProvider> productProviders;
	private const string VERSION_CACHED_PACKAGES_KEY = "version_cached_packages";
	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory( "General", new List<string>(
	    new string[]{
	        "magic",
			"coins",
			"diamonds"
	    }

	));

	/* Virtual Currencies */
	public static VirtualCurrency SoomlaMagicCurrency = new VirtualCurrency (
		"Magic",
		"Magic allows facedown cards to be unlocked",
		"magic"
	);

	public static VirtualCurrency SoomlaCoinCurrency = new VirtualCurrency (
		"Coins",
		"Coins",
		"coins"
	);

	public static VirtualCurrency SoomlaDiamondCurrency = new VirtualCurrency (
		"Diamonds",
		"Diamonds",
		"diamonds"
	);

	public static VirtualCurrency SoomlaPiggyBankCurrency = new VirtualCurrency (
		"PiggyBank",
		"PiggyBank",
		"piggybank"
	);
	/* Packs */
	protected VirtualCurrencyPack[] virtualCurrencyPackArray ;

	/* Currencies */
	protected List<VirtualCurrency> virtualCurrencyArray;


	// Singleton
	private SoomlaCurrencyAssets() { 
		var iap = GetMHModule<IAPMHModule>();

		productProviders = new List<IProductProvider>(iap.GetProductProviders());
		virtualCurrencyArray = new List<VirtualCurrency>(iap.GetVirtualCurrencies());

		InitVirtualCurrencyPacks();
	}
	private static SoomlaCurrencyAssets _instance;
	/// <summary>
	/// Built on first access. If the constructor throws, _instance stays null and the next access
	/// tries again.
	/// </summary>
	public static SoomlaCurrencyAssets Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new SoomlaCurrencyAssets();
			}
			
			return _instance;
		}
	}

	/// <summary>
	/// Parse IAP jsons and create product packages for virtual currencies
	/// </summary>
	protected void InitVirtualCurrencyPacks() {
		// Throws UnityException when no provider is registered, or when all providers together
		// yield no package.
		if (productProviders == null || productProviders.Count == 0) {
			throw new UnityException("No provider available to init currency packs");
		}

		List<CurrencyPackage> packages = new List<CurrencyPackage> ();

		foreach (var p in productProviders) {
			packages.AddRange (p.GetAllPackages ());
		}
				

		if (packages == null || packages.Count == 0) {
			throw new UnityException("No CurrencyPackage available to init currency packs");
		}

		
		
		// One slot per package, but index advances only for Magic, Coin, Diamond or PiggyBank
		// packages. A package of any other type therefore leaves the last slot null. For example,
		// five packages with one of another type fill slots 0 to 3 and leave slot 4 null.
		virtualCurrencyPackArray = new VirtualCurrencyPack[ packages.Count ];

		int index = 0;
		foreach (var package in packages) {


			if (package is MagicPackage) {
				// The SKU serves as both the pack's item id and its market product id, which lets
				// GetPackage find a package from a purchased item id. The amount is the product
				// quantity, and the price is GetPriceSku cast to double.
				virtualCurrencyPackArray [index++] = new VirtualCurrencyPack(
					"magic",
					"no description",
					package.GetSku(),
					package.GetProduct<MagicProduct> ().GetQuantity (),
					"magic",
					new PurchaseWithMarket( package.GetSku() , (double)package.GetPriceSku() )
				);
			}

			if (package is CoinPackage) {
				virtualCurrencyPackArray [index++] = new VirtualCurrencyPack(
					"coins",
					"no description",
					package.GetSku(),
					package.GetProduct<CoinProduct> ().GetQuantity (),
					"coins",
					new PurchaseWithMarket( package.GetSku() , (double)package.GetPriceSku() )
				);
			}



			if (package is DiamondPackage) {
				virtualCurrencyPackArray [index++] = new VirtualCurrencyPack(
					"diamonds",
					"no description",
					package.GetSku(),
					package.GetProduct<DiamondProduct> ().GetQuantity (),
					"diamonds",
					new PurchaseWithMarket( package.GetSku() , (double)package.GetPriceSku() )
				);
			}

			if (package is PiggyBankPackage) {
				virtualCurrencyPackArray [index++] = new VirtualCurrencyPack(
					"piggybank",
					"no description",
					package.GetSku(),
					package.GetProduct<PiggyBankProduct> ().GetQuantity (),
					"piggybank",
					new PurchaseWithMarket( package.GetSku() , (double)package.GetPriceSku() )
				);
			}
		}		
	}


	/// <summary>
	/// Returns current version of block
	/// </summary>
	/// <returns>The version.</returns>
	public int GetVersion() {
		// Returns the current Unix time, so the value grows with each passing second.
		return DateTimeUtil.GetUnixTimestamp ();
	}

	/// <summary>
	/// Updates version of block
	/// </summary>
	public static void UpdateVersion() {
		// Saves the current Unix time as an INT pref under version_cached_packages.
		MHPlayerPrefs.SetPref (PrefType.INT, VERSION_CACHED_PACKAGES_KEY, DateTimeUtil.GetUnixTimestamp());
	}


	public VirtualCurrency[] GetCurrencies() {
		// Returns a new array built from the currency list.
		return virtualCurrencyArray.ToArray ();
	}

	public VirtualGood[] GetGoods() {
		return new VirtualGood[]{};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		// Returns the stored array itself, so a caller's writes to it change the store's packs.
		return virtualCurrencyPackArray;
	}

	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{GENERAL_CATEGORY};
	}

	/// <summary>
	/// Gets the packages by specified parameters
	/// </summary>
	/// <returns>The packages.</returns>
	/// <param name="type">Shop.</param>
	/// <param name="target">Payingstatus.</param>
	/// <param name="offer">Offertype.</param>
	public ICollection<CurrencyPackage> GetPackages( ShopType type, PayingStatus target, OfferType offer ) {
		// Concatenates provider results in list order without removing duplicates; the next two
		// methods do the same.
		List<CurrencyPackage> packages = new List<CurrencyPackage> ();
		foreach (var p in productProviders) {
			packages.AddRange (p.GetPackages (type, target, offer));
		}

		return packages;
	}

	public ICollection<CurrencyPackage> GetValidPackages( ShopType type, PayingStatus target, OfferType offer ) {
		List<CurrencyPackage> packages = new List<CurrencyPackage> ();
		foreach (var p in productProviders) {
			packages.AddRange (p.GetValidPackages(type, target, offer));
		}

		return packages;
	}

	public ICollection<CurrencyPackage> GetAllPackages() {
		List<CurrencyPackage> packages = new List<CurrencyPackage> ();
		foreach (var p in productProviders) {
			packages.AddRange (p.GetAllPackages());
		}

		return packages;

	}

	public CurrencyPackage GetPackage( string sku ) {
		CurrencyPackage package = null;
		// The first provider that returns a package wins; the result is null if none has the SKU.
		foreach (var p in productProviders) {
			package = p.GetPackage (sku);
			if (package != null) {
				break;
			}
		}

		return package;
	}

}
