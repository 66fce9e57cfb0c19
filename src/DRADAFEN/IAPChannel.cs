/*
 * Defines the IAP events as classes nested in IAPChannel, each a GameEvent carrying the data for
 * one step: a purchase starting or ending, packages becoming ready with their product provider,
 * initialisation finishing, and a status event holding a sender and a ready callback.
 */
using Jalbelio.Events;
using UnityEngine;

namespace DRADAFEN
{
	public class IAPChannel : GameEvent
	{
		/// <summary>
		/// Inherited by every nested event, so all of them report this same channel name.
		/// </summary>
		public string channelName = "GameChannel";

		public class PurchaseStart : IAPChannel
		{

			public PurchaseStart( CurrencyPackage package )
			{
				this.package = package;
			}

			public CurrencyPackage package;
		}

		public class PurchaseEnd : IAPChannel
		{

			public PurchaseEnd( CurrencyPackage package, PurchaseResult result, PurchaseResponse response )
			{
				this.package = package;
				this.result = result;
				this.response = response;
			}

			/// <summary>
			/// Set only by the constructor, so a PurchaseEnd does not change once created.
			/// </summary>
			public CurrencyPackage package { get; private set; }
			public PurchaseResult result { get; private set; }
			public PurchaseResponse response { get; private set; }
		}

		public class PackagesReady : IAPChannel
		{
			public PackagesReady( IProductProvider productProvider )
			{
				this.productProvider = productProvider;
			}

			public IProductProvider productProvider;
		}

		public class InitReady : IAPChannel
		{
			public InitReady()
			{
			}
		}

		public class PackagesStatus : IAPChannel
		{
			public delegate void ReadyCallback();

			public ReadyCallback callback;
			public Object sender;

			public PackagesStatus( Object sender, ReadyCallback callback )
			{
				this.callback = callback;
				this.sender = sender;
			}
		}
	}
}
