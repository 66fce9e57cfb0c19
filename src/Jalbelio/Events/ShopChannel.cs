using UnityEngine;
using Jalbelio.Currencies;

namespace Jalbelio.Events
{
	/// <summary>
	/// Events of the shop and its currency pieces.
	/// </summary>
	public class ShopChannel : GameEvent
	{
		/// <summary>
		/// A shop modal opened; loadFailed when its packages could not be shown.
		/// </summary>
		public class ShopModalOpened : ShopChannel
		{
			public ShopModel shopModel;
			public bool loadFailed;

			public ShopModalOpened( ShopModel shopModel, bool loadFailed )
			{
				this.shopModel = shopModel;
				this.loadFailed = loadFailed;
			}
		}

		public class ShopModalFinished : ShopChannel
		{
			public ShopModel shopModel;
			public bool loadFailed;

			public ShopModalFinished( ShopModel shopModel, bool loadFailed )
			{
				this.shopModel = shopModel;
				this.loadFailed = loadFailed;
			}
		}

		public class ConvertDuringRoundOpened : ShopChannel
		{
			public ShopModel shopModel;

			public ConvertDuringRoundOpened( ShopModel shopModel )
			{
				this.shopModel = shopModel;
			}
		}

		public class ConvertDuringRoundFinished : ShopChannel
		{
			public ShopModel shopModel;

			public ConvertDuringRoundFinished( ShopModel shopModel )
			{
				this.shopModel = shopModel;
			}
		}

		public class ShopHelpBubbleOpened : ShopChannel
		{
			public ShopModel shopModel;

			public ShopHelpBubbleOpened( ShopModel shopModel )
			{
				this.shopModel = shopModel;
			}
		}

		/// <summary>
		/// Opened from a shop (shopModel) or from another modal (otherModal, shopModel null).
		/// </summary>
		public class CurrencyInfoBubbleOpened : ShopChannel
		{
			public ShopModel shopModel;
			public MonoBehaviour otherModal;
			public CurrencyName currencyName;

			public CurrencyInfoBubbleOpened( ShopModel shopModel, MonoBehaviour otherModal )
			{
				this.shopModel = shopModel;
				this.otherModal = otherModal;
			}
		}

		public class BalanceInfoBubbleOpened : ShopChannel
		{
			public bool bubbleOpened;

			public BalanceInfoBubbleOpened( bool bubbleOpened )
			{
				this.bubbleOpened = bubbleOpened;
			}
		}

		public class ShopBlockerPressed : ShopChannel
		{
		}

		/// <summary>
		/// A pack of T was received at a position on the screen, where its animation starts.
		/// </summary>
		public class CurrencyPackReceived<T> : ShopChannel where T : Currency
		{
			public Vector3 position;

			public CurrencyPackReceived( Vector3 position )
			{
				this.position = position;
			}
		}

		public class CurrencyAnimationFinished<T> : ShopChannel where T : Currency
		{
		}
	}
}
