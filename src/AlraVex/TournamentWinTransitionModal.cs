/*
 * Drives a tournament-win modal through a chain of named child animations. Showing the modal
 * starts AnimationIN. The finish of that animation schedules the modal to close 2.5 seconds later
 * and starts CupIN, whose own finish starts CongratsIN. On exit, CupOUT plays and then
 * AnimationOUT, and 0.3 seconds later the node is told that the exit animation has finished.
 */
using UnityEngine;
using Jalbelio.Events;
using Jalbelio.Base;
using Jalbelio.Modals;



namespace AlraVex
{
    public class TournamentWinTransitionModal : MHBehaviour, IModalEventListener
    {
        /// <summary>
        /// Set on attach. AtModalEnter, FinishModal and OnFadeOutFinished all dereference it.
        /// </summary>
        ModalViewModel myModalView;

        public void AtModalAttach(ModalChannel.AtModalAttach e)
        {
            myModalView = e.modalViewModel;
        }

        public void AtModalShow(ModalChannel.AtModalShow e)
        {
            AnimationHelper.StartAllAnimationsInChildren(gameObject, "AnimationIN");
        }

        public void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e)
        {
        }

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
            // Reports the enter animation as finished straight away. The modal's own animations
            // start from AtModalShow instead.
            myModalView.node.AfterEnterAnimationFinished();
        }

        public void AtModalExit(ModalChannel.AtModalExit e)
        {
            StartOutAnimation();
        }

        public void AtModalInAnimationFinished(ModalChannel.AtModalInAnimationFinished e)
        {
        }

        public void AtModalOutAnimationFinished(ModalChannel.AtModalOutAnimationFinished e)
        {
        }
        
        private void FinishModal()
        {
            myModalView.Finish();
        }
        public void AfterRibbonFinishedAnimation()
        {
            // Invoke looks the method up by its name string, so renaming FinishModal would
            // silently stop the modal from finishing.
            Invoke("FinishModal", 2.5f);
        }
        public void OnAnimationInFinished()
        {
            AfterRibbonFinishedAnimation();
            AnimationHelper.StartAllAnimationsInChildren(gameObject, "CupIN");
        }

        public void OnCupAnimationInFinished()
        {
            AnimationHelper.StartAllAnimationsInChildren(gameObject, "CongratsIN");
        }

        void StartOutAnimation()
        {
            AnimationHelper.StartAllAnimationsInChildren(gameObject, "CupOUT");
        }

        public void OnCupAnimationOutFinished()
        {
            AnimationHelper.StartAllAnimationsInChildren(gameObject, "AnimationOUT");
        }

        public void OnAnimationOutFinished()
        {
            // Also invoked by name, so OnFadeOutFinished must keep this exact name or the node
            // never learns that the exit ended.
            Invoke("OnFadeOutFinished", 0.3f);
        }
        public void OnFadeOutFinished()
        {
            myModalView.node.AfterExitAnimationFinished();
        }
    }
}
