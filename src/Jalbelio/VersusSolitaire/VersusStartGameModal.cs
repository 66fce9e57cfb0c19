/*
 * Modal listener for the start-game ribbon. It stores the modal view model on attach, listens for
 * PlayersReady while shown, finishes the modal when that event arrives, and removes its bus
 * listeners on detach. Close lets VersusStartGameRibbonVM finish the same modal directly.
 */
using UnityEngine;
using Jalbelio.Base;
using Jalbelio.Modals;
using Jalbelio.Events;

namespace Jalbelio.VersusSolitaire
{
    public class VersusStartGameModal : MHBehaviour, IModalEventListener
    {
        protected ModalViewModel myModalView;

        public void AtModalAttach(ModalChannel.AtModalAttach e)
        {
            myModalView = e.modalViewModel;
        }

        public void AtModalShow(ModalChannel.AtModalShow e)
        {
			// The listener is added on show rather than on attach, so a PlayersReady published
			// before the modal is shown is not seen here.
			EventBus.Instance.AddListener<GameVersusChannel.PlayersReady>(this, AtPlayersReady);
        }

        public void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e) {}

        public void AtModalClickClose(ModalChannel.AtModalTouchClose e)
        {

            // In the mid-game variant (isStartGame false) a close touch counts as both players
            // being ready; in the pre-game variant the touch is ignored.
            if(!GetComponent<VersusStartGameRibbonVM>().isStartGame)
		    {
                GetComponent<VersusStartGameRibbonVM>().BothPlayersAreReady();
            }
        }

        public void AtModalHide(ModalChannel.AtModalHide e) {}

        public void AtModalDetach(ModalChannel.AtModalDetach e)
        {
			EventBus.Instance.RemoveAllListeners(this);
        }

        public void AtModalEnter(ModalChannel.AtModalEnter e) {}

        public void AtModalExit(ModalChannel.AtModalExit e) {}

        public void AtModalInAnimationFinished(ModalChannel.AtModalInAnimationFinished e) {}

        public void AtModalOutAnimationFinished(ModalChannel.AtModalOutAnimationFinished e) {}


		private void AtPlayersReady(GameVersusChannel.PlayersReady e)
		{
			myModalView.Finish ();
		}

		public void Close()
		{
			myModalView.Finish ();
		}
    }
}
