/*
 * A placeholder start modal that closes itself. It stores its view model on attach and calls
 * Finish as soon as it is shown; every other modal callback does nothing.
 */
using UnityEngine;
using Jalbelio.Base;
using Jalbelio.Modals;
using Jalbelio.Events;

public class DummyTournamentStartModal : MHBehaviour, IModalEventListener
{
    ModalViewModel myModalView;

    public void  AtModalAttach (ModalChannel.AtModalAttach e)
    {
        myModalView = e.modalViewModel;
    }

    public void  AtModalShow (ModalChannel.AtModalShow e)
    {
        // Relies on AtModalAttach having run first, so that myModalView is set.
        myModalView.Finish();
    }

    public void  AtModalClickOverlay (ModalChannel.AtModalClickOverlay e)
    {
    }

    public void  AtModalClickClose (ModalChannel.AtModalTouchClose e)
    {
    }

    public void  AtModalHide (ModalChannel.AtModalHide e)
    {
    }

    public void  AtModalDetach (ModalChannel.AtModalDetach e)
    {
    }

    public void  AtModalEnter (ModalChannel.AtModalEnter e)
    {
    }

    public void  AtModalExit (ModalChannel.AtModalExit e)
    {
    }

    public void  AtModalInAnimationFinished (ModalChannel.AtModalInAnimationFinished e)
    {
    }

    public void  AtModalOutAnimationFinished (ModalChannel.AtModalOutAnimationFinished e)
    {
    }
}
