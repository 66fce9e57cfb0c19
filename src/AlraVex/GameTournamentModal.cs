/*
 * Listens to the modal events of the tournament round's modal. It keeps the view model it is
 * attached to, reports its enter animation as finished at once, and turns the close button into a
 * request for the quit confirmation. That request is dropped unless the GameTournament on the same
 * object reports the round running; the other modal events do nothing here.
 */
using Jalbelio.Events;
using Jalbelio.Modals;
using Jalbelio.Navigation;

namespace AlraVex
{
    /// <summary>
    /// View modal of the tournament round. While the round runs, its quit button and the back key
    /// open the quit confirmation.
    /// </summary>
    public class GameTournamentModal : GameModalKlondike, IModalEventListener
    {
        /// <summary>
        /// AtModalEnter relies on this having run first.
        /// </summary>
        public void AtModalAttach(ModalChannel.AtModalAttach e)
        {
            myModalView = e.modalViewModel;
        }

        public void AtModalShow(ModalChannel.AtModalShow e) {}

        public void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e) {}

        public void AtModalClickClose(ModalChannel.AtModalTouchClose e)
        {
            OpenQuitScreen();
        }

        public void AtModalHide(ModalChannel.AtModalHide e) {}

        public void AtModalDetach(ModalChannel.AtModalDetach e) {}

        public void AtModalEnter(ModalChannel.AtModalEnter e)
        {
            myModalView.node.AfterEnterAnimationFinished();
        }

        public void AtModalExit(ModalChannel.AtModalExit e) {}

        public void AtModalInAnimationFinished(ModalChannel.AtModalInAnimationFinished e) {}

        public void AtModalOutAnimationFinished(ModalChannel.AtModalOutAnimationFinished e) {}

        public void OpenQuitScreen()
        {
            // While the quit screen is open the round is paused, so gameIsRunning is false and a
            // second press opens no second quit screen; the same holds before start and after the
            // round ends.
            if (GetComponent<GameTournament>().gameIsRunning)
            {
                eventBus.Publish(new NavigationChannel.Open(new MHNavigationChannel.QuitScreen(Manager.ScreenType.Modal)));
            }
        }
    }
}
