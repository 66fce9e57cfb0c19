/*
 * Modal listener for the tower modal. Its only action is to request the menu bar screen each time
 * the modal is shown. Every other modal callback, including close, is empty.
 */
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Modals;
using Jalbelio.Navigation;

public class TowerModal : MHBehaviour, IModalEventListener
{
    void Start()
    {
        base.Start();
    }

    public void AtModalAttach(ModalChannel.AtModalAttach e)
    {

    }

    /// <summary>
    /// This runs on each show, not on attach, so the menu bar Open is published again whenever the
    /// modal reappears.
    /// </summary>
    public void AtModalShow(ModalChannel.AtModalShow e)
    {
        // Showing menu bar screen
        EventBus.Instance.Publish(new NavigationChannel.Open(new AlraVex.MHNavigationChannel.MenuBarScreen(Jalbelio.Navigation.Manager.ScreenType.Screen)));
    }

    public void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e)
    {

    }

    /// <summary>
    /// Unlike the other modals, touching close does not finish this one.
    /// </summary>
    public void AtModalClickClose(ModalChannel.AtModalTouchClose e)
    {
    }

    public void AtModalHide(ModalChannel.AtModalHide e)
    {
    }


    public void AtModalDetach(ModalChannel.AtModalDetach e)
    {
    }

    public void AtModalEnter(ModalChannel.AtModalEnter e)
    {
    }

    public void AtModalExit(ModalChannel.AtModalExit e)
    {
    }

    public void AtModalInAnimationFinished(ModalChannel.AtModalInAnimationFinished e)
    {
    }
    public void AtModalOutAnimationFinished(ModalChannel.AtModalOutAnimationFinished e)
    {
    }
}
