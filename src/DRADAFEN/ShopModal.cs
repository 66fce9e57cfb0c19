/*
 * Runs one shop modal through the modal lifecycle: attach keeps the view model, show builds the
 * ShopModel and subscribes, and detach announces the finish and unsubscribes. Rows come from
 * shopModel.GetPackages, so ShowPackages needs the model first. ShopManager takes the opened event
 * as the last shop opened and as the next type to open.
 */
using UnityEngine;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Modals;
using AlraVex;

namespace DRADAFEN
{
	/// <summary>
	/// The shop's modal: once the packages have loaded it lists the valid ones of its shop type for
	/// the user's paying status (every status while no user is known), one row each, again after
	/// each purchase. The close button
	/// and the back key finish it.
	/// </summary>
	public class ShopModal : MHBehaviour, IModalEventListener
	{
		public ShopType shopType = ShopType.defaultShop;
		public Transform packageList;
		public GameObject packageRowPrefab;

		protected ModalViewModel modalView;
		protected ShopModel shopModel;
		protected UserManager userManager;

		public ShopModel GetShopModel()
		{
			return shopModel;
		}

		public void AtModalAttach( ModalChannel.AtModalAttach e )
		{
			modalView = e.modalViewModel;
		}

		public void AtModalShow( ModalChannel.AtModalShow e )
		{
			modalView.ShowCloseButton();

			// The status is read right after subscribing, so it is the user's only if the manager
			// arrives during AddListener; otherwise any is used.
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<UserManager>>( this, ev => userManager = ev.instance );
			shopModel = new ShopModel( shopType, OfferType.none, userManager != null ? userManager.UserPayingStatus : PayingStatus.any, null, true );
			// Rebuild the rows after every purchase ends, whatever its result.
			EventBus.Instance.AddListener<IAPChannel.PurchaseEnd>( this, e => ShowPackages() );

			// Published only after shopModel is set, because the ShowPackages callback reads it.
			EventBus.Instance.Publish( new IAPChannel.PackagesStatus( this, ShowPackages ) );
			PublishOpened();
		}

		protected virtual void PublishOpened()
		{
			EventBus.Instance.Publish( new ShopChannel.ShopModalOpened( shopModel, false ) );
		}

		protected virtual void PublishFinished()
		{
			EventBus.Instance.Publish( new ShopChannel.ShopModalFinished( shopModel, false ) );
		}

		protected void ShowPackages()
		{
			// Destroy takes effect at frame end, so the old rows stay beside the new ones until
			// then.
			foreach( Transform row in packageList ) {
				Destroy( row.gameObject );
			}
			foreach( CurrencyPackage package in shopModel.GetPackages() ) {
				GameObject row = Instantiate( packageRowPrefab, packageList );
				row.name = package.GetSku();
				row.GetComponent<ShopPackageRow>().Show( package );
			}
		}

		public void AtModalClickClose( ModalChannel.AtModalTouchClose e )
		{
			modalView.Finish();
		}

		public void AtModalDetach( ModalChannel.AtModalDetach e )
		{
			// Announce the finish before dropping listeners; RemoveAllListeners also stops redraws
			// on later purchases.
			PublishFinished();
			shopModel.RemoveListeners();
			EventBus.Instance.RemoveAllListeners( this );
		}

		public void AtModalClickOverlay( ModalChannel.AtModalClickOverlay e )
		{
		}

		public void AtModalHide( ModalChannel.AtModalHide e )
		{
		}

		public void AtModalEnter( ModalChannel.AtModalEnter e )
		{
		}

		public void AtModalExit( ModalChannel.AtModalExit e )
		{
		}

		public void AtModalInAnimationFinished( ModalChannel.AtModalInAnimationFinished e )
		{
		}

		public void AtModalOutAnimationFinished( ModalChannel.AtModalOutAnimationFinished e )
		{
		}
	}
}
