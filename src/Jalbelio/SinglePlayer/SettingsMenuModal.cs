/*
 * Listener for the settings modal. It keeps the modal view passed on attach and finishes it when
 * the close control is touched. On detach it removes this object's global bus listeners, and the
 * other modal callbacks do nothing.
 */
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Modals;
using Jalbelio.Navigation;
using UnityEngine;
using UnityEngine.UI;

namespace Jalbelio.SinglePlayer
{
    public class SettingsMenuModal : MHBehaviour, IModalEventListener
    {
        /// <summary>
        /// Assigned on attach; closing before attach would dereference null.
        /// </summary>
        ModalViewModel myModalView;

        private void Start()
        {
            base.Start();
        }

        public void AtModalAttach(ModalChannel.AtModalAttach e)
        {
            myModalView = e.modalViewModel;
        }

        public void AtModalShow(ModalChannel.AtModalShow e)
        {
        }

        public void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e)
        {
        }

        public void AtModalClickClose(ModalChannel.AtModalTouchClose e)
        {
            // Finishes the modal through the view captured at attach.
            myModalView.Finish();
        }

        public void AtModalHide(ModalChannel.AtModalHide e)
        {
        }


        public void AtModalDetach(ModalChannel.AtModalDetach e)
        {
            // Removes every listener this object holds on the global bus.
            EventBus.Instance.RemoveAllListeners(this);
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
}
