/*
 * Fills the tower score rules modal from TowerScoreMHModule. On Start it localizes two Texts with
 * the base foundation score and the rounds multiplier. Close finishes the modal view stored on
 * attach, and detach removes this object's global bus listeners.
 */
using Jalbelio.SinglePlayer;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Modals;
using Jalbelio.Navigation;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Jalbelio.Tower
{
    public class TowerScoreRulesMenuModal : MHBehaviour, IModalEventListener
    {
        public Text sendToFoundation;
        public Text multiplier;
        ModalViewModel myModalView;

        private void Start()
        {
            base.Start();
            TowerScoreMHModule module = GetMHModule<TowerScoreMHModule>();
            // One dictionary serves both texts, so the second Language.Get receives both points
            // and multiplier.
            Dictionary<string, string> param = new Dictionary<string, string>
            {
                {"points", string.Empty }
            };
            // Values are inserted as the module's raw strings, with no sign formatting.
            param["points"] = module.fundation_base_score.AsString;
            // Each template key is read from the MHTextLocalization on that Text's object.
            string key = sendToFoundation.GetComponent<MHTextLocalization>().localizationKey;
            sendToFoundation.text = Language.Get(key, param);

            param["multiplier"] = module.rounds_multiplier.AsString;
            key = multiplier.GetComponent<MHTextLocalization>().localizationKey;
            multiplier.text = Language.Get(key, param);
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
            // Requires AtModalAttach to have stored the view first.
            myModalView.Finish();
        }

        public void AtModalHide(ModalChannel.AtModalHide e)
        {

        }


        public void AtModalDetach(ModalChannel.AtModalDetach e)
        {
            // Removes this object's listeners from the global bus.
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
