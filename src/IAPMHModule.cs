using System.Collections.Generic;
using Jalbelio.Events;
using Jalbelio.Framework.Modules;
using Soomla.Store;
using DRADAFEN;

/// <summary>
/// In-app purchases. Its values name what the build's store sells: product_providers the built-in
/// package sets, coin_packages the skus of the coin packages, sale_packages those of the
/// magic packages a sale offers, currencies the item ids of the store's
/// currencies (all comma-separated). At start it makes the PurchaseManager and the shop manager, and starts the store.
/// </summary>
[System.Serializable]
public class IAPMHModule : MHModule
{
	public MHModuleProperty product_providers = new MHModuleProperty("product_providers", "");
	public MHModuleProperty coin_packages = new MHModuleProperty("coin_packages", "");
	public MHModuleProperty sale_packages = new MHModuleProperty("sale_packages", "");
	public MHModuleProperty currencies = new MHModuleProperty("currencies", "magic");

	protected PurchaseManager purchaseManager;

	public override void AtStartApp()
	{
		purchaseManager = new PurchaseManager();
		EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<IShopManager>(new ShopManager()));
		IAPLayer.Instance.Init(() => EventBus.Instance.Publish(new IAPChannel.InitReady()));
	}

	public IEnumerable<IProductProvider> GetProductProviders()
	{
		List<IProductProvider> providers = new List<IProductProvider>();
		foreach (string name in Split(product_providers.AsString))
		{
			switch (name)
			{
			case "DefaultMagicPackages":
				providers.Add(DefaultMagicPackages.Instance);
				break;
			case "DefaultMagicTowerPackages":
				providers.Add(DefaultMagicTowerPackages.Instance);
				break;
			case "DefaultSplittestPackages":
				providers.Add(DefaultSplittestPackages.Instance);
				break;
			case "DefaultPiggyBankPackages":
				providers.Add(DefaultPiggyBankPackages.Instance);
				break;
			default:
				throw new System.ArgumentException("IAPMHModule: no product provider " + name);
			}
		}
		string[] coinSkus = Split(coin_packages.AsString);
		if (coinSkus.Length > 0)
		{
			providers.Add(new CoinPackages(coinSkus));
		}
		string[] saleSkus = Split(sale_packages.AsString);
		if (saleSkus.Length > 0)
		{
			providers.Add(new SalePackages(saleSkus));
		}
		return providers;
	}

	public IEnumerable<VirtualCurrency> GetVirtualCurrencies()
	{
		VirtualCurrency[] known = new VirtualCurrency[] {
			SoomlaCurrencyAssets.SoomlaMagicCurrency,
			SoomlaCurrencyAssets.SoomlaCoinCurrency,
			SoomlaCurrencyAssets.SoomlaDiamondCurrency,
			SoomlaCurrencyAssets.SoomlaPiggyBankCurrency
		};
		List<VirtualCurrency> result = new List<VirtualCurrency>();
		foreach (string itemId in Split(currencies.AsString))
		{
			VirtualCurrency currency = System.Array.Find(known, c => c.ItemId == itemId);
			if (currency == null)
			{
				throw new System.ArgumentException("IAPMHModule: no currency " + itemId);
			}
			result.Add(currency);
		}
		return result;
	}

	private static string[] Split(string list)
	{
		return list.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries);
	}
}
