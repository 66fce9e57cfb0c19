using UnityEngine;
using UnityEngine.UI;
using Jalbelio.Events;

namespace DRADAFEN
{
	/// <summary>
	/// One package of the shop: its quantity, name, price and tags, and a buy button that starts its purchase.
	/// </summary>
	public class ShopPackageRow : MonoBehaviour
	{
		public Text quantityText;
		public Text nameText;
		public Text priceText;
		public Text tagText;
		public Button buyButton;

		protected CurrencyPackage package;

		public void Show( CurrencyPackage package )
		{
			this.package = package;
			quantityText.text = package.GetFirstProduct().GetQuantity().ToString();
			nameText.text = package.name;
			priceText.text = package.displayPrice;
			if( tagText != null ) {
				tagText.text = string.Join( " ", package.GetTags() );
			}
			buyButton.onClick.AddListener( Buy );
		}

		protected void Buy()
		{
			EventBus.Instance.Publish( new IAPChannel.PurchaseStart( package ) );
		}
	}
}
