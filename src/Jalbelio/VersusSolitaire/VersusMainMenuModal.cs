/*
 * Modal event listener for the versus main menu. On attach it hands the modal view model to the
 * VersusMainMenuViewModel on the same GameObject, so the menu can finish the modal later. A close
 * caused by the back button opens the quit menu as a modal, and the other modal events are left
 * empty.
 */
using UnityEngine;
using Jalbelio.Base;
using Jalbelio.Modals;
using Jalbelio.Events;
using AlraVex;
using Jalbelio.Navigation;

namespace Jalbelio.VersusSolitaire
{
	public class VersusMainMenuModal : MHBehaviour, Modals.IModalEventListener
	{

		public void AtModalAttach (ModalChannel.AtModalAttach e)
		{
			VersusMainMenuViewModel menuVM = GetComponent<VersusMainMenuViewModel> ();
			menuVM.AttachModal (e.modalViewModel);
		}

		public void AtModalShow (ModalChannel.AtModalShow e)
		{
		}

		public void AtModalClickOverlay (ModalChannel.AtModalClickOverlay e)
		{
		}

		public void AtModalClickClose (ModalChannel.AtModalTouchClose e)
		{

            // Only the back button leads to the quit menu; other close touches do nothing here.
            if(e.isBackButton)
                EventBus.Instance.Publish<NavigationChannel.Open>(new NavigationChannel.Open(new MHNavigationChannel.QuitMenuScreen(Manager.ScreenType.Modal)));
		}

		public void AtModalHide (ModalChannel.AtModalHide e)
		{
		}

		public void AtModalDetach (ModalChannel.AtModalDetach e)
		{
		}

		public void AtModalEnter (ModalChannel.AtModalEnter e)
		{
		}

		public void AtModalExit (ModalChannel.AtModalExit e)
		{
		}

		public void AtModalInAnimationFinished (ModalChannel.AtModalInAnimationFinished e)
		{
		}

		public void AtModalOutAnimationFinished (ModalChannel.AtModalOutAnimationFinished e)
		{
		}
	}
}
