using System.Collections.Generic;
using System.Globalization;
using Jalbelio.Events;
using Jalbelio.Currencies;
using AlraVex;

namespace DRADAFEN
{
	/// <summary>
	/// A bundle the shop sells, known by its sku "quantity_currency_price[_...]" (e.g. "10_magic_10"
	/// is 10 magic at 10). name, price, displayPrice and currencyCode hold the sku's values until the
	/// market item of the sku has loaded.
	/// </summary>
	public class CurrencyPackage
	{
		public enum TagType
		{
			MostPopular,
			BestValue
		}

		public string name;
		public float price;
		public string displayPrice;
		public string currencyCode;
		public CurrencyName currencyType;

		protected string sku;
		protected PayingStatus targetUser;
		protected OfferType offerType;
		protected List<ShopType> shopTypeList;
		protected bool isFree;
		protected List<TagType> tags;
		protected List<Product> products = new List<Product>();

		public CurrencyPackage( string sku, PayingStatus target, OfferType type, List<ShopType> shopTypeList, bool isFree, IEnumerable<TagType> tags )
		{
			this.sku = sku;
			this.targetUser = target;
			this.offerType = type;
			this.shopTypeList = shopTypeList;
			this.isFree = isFree;
			this.tags = tags == null ? new List<TagType>() : new List<TagType>( tags );

			name = sku;
			price = GetPriceSku();
			displayPrice = price.ToString( CultureInfo.InvariantCulture );
		}

		public string GetSku()
		{
			return sku;
		}

		/// <summary>
		/// The price the sku names.
		/// </summary>
		public float GetPriceSku()
		{
			return float.Parse( sku.Split( '_' )[2], CultureInfo.InvariantCulture );
		}

		/// <summary>
		/// The quantity the sku names.
		/// </summary>
		protected int GetQuantitySku()
		{
			return int.Parse( sku.Split( '_' )[0], CultureInfo.InvariantCulture );
		}

		/// <summary>
		/// The package's product of type T, or null.
		/// </summary>
		public T GetProduct<T>() where T : Product
		{
			foreach( Product product in products ) {
				if( product is T ) {
					return (T)product;
				}
			}
			return null;
		}

		public Product GetFirstProduct()
		{
			return products[0];
		}

		public List<TagType> GetTags()
		{
			return tags;
		}

				public List<ShopType> GetShopType()
		{
			return shopTypeList;
		}

		public PayingStatus GetTargetUser()
		{
			return targetUser;
		}

		public OfferType GetOfferType()
		{
			return offerType;
		}

		public virtual bool IsStorePackage()
		{
			return true;
		}

		public bool IsFree()
		{
			return isFree;
		}

		public virtual bool IsValid()
		{
			return true;
		}

		/// <summary>
		/// Adds every product of the package to the user's balances.
		/// </summary>
		public virtual void Consume( PurchaseResult result )
		{
			foreach( Product product in products ) {
				product.Grant();
			}
		}

		/// <summary>
		/// A successful purchase makes a non-payer a regular payer.
		/// </summary>
		public void CheckAndUpdatePlayerStatus( PurchaseResult result )
		{
			if( result != PurchaseResult.success ) {
				return;
			}

			UserManager userManager = null;
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<UserManager>>( this, e => userManager = e.instance );
			EventBus.Instance.RemoveAllListeners( this );

			if( userManager != null && userManager.UserPayingStatus == PayingStatus.nonPayer ) {
				userManager.UserPayingStatus = PayingStatus.regular;
			}
		}
	}
}
