using System.Collections.Generic;
using Jalbelio.Base;
using Jalbelio.Events;
using DRADAFEN;

/// <summary>
/// The packages one shop shows: those of its shop type, offer and paying status, from a product
/// provider (the store assets when none is given), all of them or only the valid ones. They are
/// read again after every purchase; RemoveListeners stops that.
/// </summary>
public class ShopModel : MHModel
{
	protected ShopType shopType;
	protected OfferType offerType;
	protected PayingStatus payingStatus;
	protected IProductProvider productProvider;
	protected bool validOnly;
	protected List<CurrencyPackage> packages;

	public ShopModel(ShopType shopType, OfferType offerType, PayingStatus payingStatus, IProductProvider productProvider = null, bool validOnly = false)
	{
		this.shopType = shopType;
		this.offerType = offerType;
		this.payingStatus = payingStatus;
		this.productProvider = productProvider != null ? productProvider : SoomlaCurrencyAssets.Instance;
		this.validOnly = validOnly;

		LoadPackages();
		EventBus.Instance.AddListener<IAPChannel.PurchaseEnd>(this, e => LoadPackages());
	}

	protected void LoadPackages()
	{
		if (validOnly)
		{
			packages = new List<CurrencyPackage>(productProvider.GetValidPackages(shopType, payingStatus, offerType));
		}
		else
		{
			packages = new List<CurrencyPackage>(productProvider.GetPackages(shopType, payingStatus, offerType));
		}
	}

	public ShopType GetShopType()
	{
		return shopType;
	}

	public int GetNumberOfPackages()
	{
		return packages.Count;
	}

	public List<CurrencyPackage> GetPackages()
	{
		return packages;
	}

	/// <summary>
	/// The free packages, only the valid ones when validOnly is set.
	/// </summary>
	public List<CurrencyPackage> GetFreePackages(bool validOnly)
	{
		return packages.FindAll(p => p.IsFree() && (!validOnly || p.IsValid()));
	}

	public void RemoveListeners()
	{
		EventBus.Instance.RemoveAllListeners(this);
	}
}
