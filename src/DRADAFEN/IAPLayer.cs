using UnityEngine;

using System;

using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Currencies;
using Jalbelio.SplitTests;
using static Jalbelio.SplitTests.SplitTestChannel;
using Jalbelio.Analytics;
using Soomla;
using Soomla.Store;
using static Jalbelio.Events.StickyChannel;

namespace DRADAFEN
{
	/// <summary>
	/// Wraps Soomla Store and keeps one pending purchase request.
	/// </summary>
	public class IAPLayer : MHModel
	{
		/// <summary>
		/// Progression: idle -&gt; initializing (Init) -&gt; loadingPackages (first loaded item)
		/// -&gt; packagesLoaded.
		/// </summary>
		public enum IAPState
		{
			idle,
			initializing,
			loadingPackages,
			packagesLoaded
		}

		public delegate void PackagesLoadedCallback();

		const string CACHED_PACKAGES_LIST_KEY = "cached_packages_list_key";

		private static IAPLayer _instance = null;

		/// <summary>
		/// Only the latest request is kept. A new DoPurchase replaces it, so callbacks carrying the
		/// earlier SKU are dropped. The request is never cleared, so repeated callbacks for the
		/// same SKU reach its callbacks again.
		/// </summary>
		PurchaseRequest request = null;
		PurchaseResponse response = null;

		IAPState state = IAPState.idle;

		public delegate void PurchaseFinishedAndValidatedCallback( PurchaseResult result, PurchaseResponse response );
		public delegate void PurchaseFinishedCallback( PurchaseResult result, PurchaseResponse response );
		PackagesLoadedCallback packagesLoaded = null;

		public static IAPLayer Instance
		{
			get {
				if( _instance == null ) {
					_instance = new IAPLayer();
				}
				return _instance;
			}
		}

		/// <summary>
		/// For internal use. Initializes the IAP service.
		/// </summary>
		/// <param name="packagesLoaded">Method to be called when packages are first cached from the store.</param>
		public void Init( PackagesLoadedCallback packagesLoaded )
		{
			// Set before Soomla starts, so item callbacks during init see initializing.
			SetState( IAPState.initializing );

			this.packagesLoaded = packagesLoaded;

			// initialize Soomla Store
			Logger.Info( "Initializing soomla..." );

			// UpdateVersion is required to load assets property.
			SoomlaCurrencyAssets.UpdateVersion();

			SoomlaInitializer.Instance.Init( this );

			Logger.Info( "Done initializing soomla!" );
		}

		public IAPState GetState()
		{
			return this.state;
		}

		protected void SetState( IAPState state )
		{
			this.state = state;
			// Fires on every transition to packagesLoaded, from either the editor or the all-items
			// callback.
			if( state == IAPState.packagesLoaded
				&& packagesLoaded != null ) {
				packagesLoaded();
			}
		}

		/// <summary>
		/// Call to open the IAP window and confirm purchase with the player.
		/// </summary>
		/// <param name="sku">Sku of the package to buy.</param>
		/// <param name="finishedAndValidated">Callback once purchase has finished and been validated.</param>
		/// <param name="finished">Callback once purchase has finished.</param>
		public void DoPurchase( string sku, PurchaseFinishedAndValidatedCallback finishedAndValidated, PurchaseFinishedCallback finished = null )
		{
			// Stored before the store call, so a callback that arrives during DoPurchase finds it.
			this.request = new PurchaseRequest( sku, finishedAndValidated, finished );
			SoomlaInitializer.Instance.DoPurchase( sku );
		}

		public void onEditorIAPLoaded()
		{
			Logger.Info( "onEditorIAPLoaded " );
			this.SetState( IAPState.packagesLoaded );
		}
		
		public void onAllIAPItemsLoaded()
		{
			this.SetState( IAPState.packagesLoaded );
		}

		public void onIAPItemLoaded( Soomla.Store.MarketItem item )
		{
			try {
				Logger.Info( "onIAPItemLoaded " + item.ProductId );
				CurrencyPackage p = SoomlaCurrencyAssets.Instance.GetPackage( item.ProductId ); // get stored product

				// Returns before changing state, so state stays initializing.
				if( p == null ) {	// this happens in cross promo games: when Soomla cache is from an install of self promo, and the cross promo packages are different.
					Logger.Warn( "Package " + item.ProductId + " was cached in soomla, but doesn't exist in the active packages list anymore (could be because of crosspromo)" );
					return; // do not call setState, as cross promo might not yet be downloaded
				}

				p.name = item.MarketTitle;
				// Micros to units: 1,990,000 -> 1.99.
				p.price = ( item.MarketPriceMicros / 1000000.0f );
				p.displayPrice = item.MarketPriceAndCurrency;
				p.currencyCode = item.MarketCurrencyCode;

				// only set it once (as its sometimes set from packageupdateevent too).
				if( this.state == IAPState.initializing ) {
					this.SetState( IAPState.loadingPackages );
				} 
			} catch( Exception e ) {
				// bad input / data
				Debug.LogException( e );
			}
		}

		public void onPurchaseFinishedAndValidated( string sku, PurchaseResult result, PurchaseResponse response )
		{
			// A null SKU with a pending request is treated as belonging to that request.
			if( sku == null && request == null ) {	// this can happen if app starts but the purchase started before we ever got there! purchase also needs to have been started by func in this class
				Logger.Error( "onPurchaseFinished received an unknown error while no purchase was started." );
				return;
			} else if( request == null ) {
				Debug.LogError( "Request for purchase was null " );
				return;
			} else if( request.sku == null ) {
				Debug.LogError( "equest.sku was null " );
				return;
			} else if (sku != null && !sku.Equals(request.sku)) {
				return;
			}


			// Called without a null check, so DoPurchase needs a non-null finishedAndValidated.
			request.finishedAndValidated( result, response );
		}

		public void onPurchaseFinished( string sku, PurchaseResult result, PurchaseResponse response )
		{
			if( sku == null && request == null ) {	// this can happen if app starts but the purchase started before we ever got there! purchase also needs to have been started by func in this class
				Logger.Error( "onPurchaseFinished received an unknown error while no purchase was started." );
				return;
			} else if( request == null ) {
				Debug.LogError( "Request for purchase was null " );
				return;
			} else if( request.sku == null ) {
				Debug.LogError( "equest.sku was null " );
				return;
			} else if (sku != null && !sku.Equals(request.sku)) {
				return;
			}


			// finished is optional.
			if( request.finished != null ) {
				request.finished( result, response );
			}
		}
	}

	/// <summary>
	/// One pending purchase and its two callbacks.
	/// </summary>
	class PurchaseRequest
	{
		public string sku;
		public IAPLayer.PurchaseFinishedAndValidatedCallback finishedAndValidated;
		public IAPLayer.PurchaseFinishedCallback finished;

		public PurchaseRequest( string sku, IAPLayer.PurchaseFinishedAndValidatedCallback finishedAndValidated, IAPLayer.PurchaseFinishedCallback finished )
		{
			this.sku = sku;
			this.finished = finished;
			this.finishedAndValidated = finishedAndValidated;
		}
	}

	/// <summary>
	/// Order id and token returned by the store for a purchase.
	/// </summary>
	public class PurchaseResponse
	{
		public string orderId;
		public string token;

		public PurchaseResponse( string orderId, string token )
		{
			this.orderId = orderId;
			this.token = token;
		}
	}
}
