/*
 * Handles the quest modal's lifecycle events and drives the QuestsViewModel inside it. Attach
 * takes the modal view model and initializes the child quests view. Closing is allowed only from
 * the end of the in-animation until a close or an exit. A close-button exit resets the navigation
 * stack once the out-animation ends, while Finish closes without that reset.
 */
using UnityEngine;
using Jalbelio.Modals;
using Jalbelio.Events;
using static Jalbelio.Navigation.NavigationChannel;
using Jalbelio.Currencies;

namespace Jalbelio.Quests {
	public class QuestsViewModal : Jalbelio.Base.MHBehaviour, IModalEventListener {

		private ModalViewModel myModalView;
		private QuestsViewModel questViewModel;
		/// <summary>
		/// Set true in AtModalInAnimationFinished and cleared by a close click or AtModalExit, so
		/// the close button does nothing during animations or twice.
		/// </summary>
		protected bool canClose;
		/// <summary>
		/// Tells a close-button exit apart from one started by Finish when the out-animation ends.
		/// </summary>
		protected bool closedByClick;

		void Start() {
			base.Start();
		}

		public void AtModalAttach (ModalChannel.AtModalAttach e)
		{
			myModalView = e.modalViewModel;

			questViewModel = GetComponentInChildren<QuestsViewModel>();
			questViewModel.Init();
			closedByClick = false;

		}

		public void AtModalShow (ModalChannel.AtModalShow e)
		{
			
		}

		public void AtModalClickOverlay (ModalChannel.AtModalClickOverlay e)
		{

		}

		public void AtModalClickClose (ModalChannel.AtModalTouchClose e)
		{
			if (!canClose) {
				return;
			}
			
			// Cleared before Finish, so a second tap during the out-animation returns early.
			canClose = false;
			questViewModel.Release();
			closedByClick = true;
			
			myModalView.Finish();
		}

		public void AtModalHide (ModalChannel.AtModalHide e)
		{
			
		}

		public void AtModalDetach (ModalChannel.AtModalDetach e)
		{
			questViewModel.Release();
			// Removes every subscription this listener made on the bus.
			EventBus.Instance.RemoveAllListeners(this);
		}

		public void AtModalEnter (ModalChannel.AtModalEnter e)
		{
		}

		public void AtModalExit (ModalChannel.AtModalExit e)
		{
			canClose = false;
		}

		public void AtModalInAnimationFinished (ModalChannel.AtModalInAnimationFinished e)
		{

			myModalView.ShowCloseButton();
			questViewModel.AfterShow();
			canClose = true;
		}
		
		public void AtModalOutAnimationFinished (ModalChannel.AtModalOutAnimationFinished e)
		{
			if (closedByClick) {
				// Only a close-button exit resets the navigation stack.
				EventBus.Instance.Publish(new ResetStack());
			}
			
			// The node is told the exit is complete after any stack reset has been published.
			myModalView.node.AfterExitAnimationFinished();
		}

		public void Finish() {
			closedByClick = false;
			myModalView.Finish();
		}
	}
}
