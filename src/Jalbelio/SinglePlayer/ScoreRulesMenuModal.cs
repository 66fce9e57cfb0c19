/*
 * Fills the single-player score rules modal with values from SingleScoreMHModule. On Start it
 * writes the signed bonuses and penalty into their Text fields, and localizes the time explanation
 * with the timer limit in minutes. The modal view stored on attach is finished when close is
 * touched, and detach removes this object's global bus listeners.
 */
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Modals;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Jalbelio.SinglePlayer
{
    public class ScoreRulesMenuModal : MHBehaviour, IModalEventListener
    {
        public Text bonus_card;
        public Text penalty_card;
        public Text bonus_time;
        public Text explain_time;
        public Text bonus_noundo;
        public Text bonus_nowrong;

        /// <summary>
        /// Set by AtModalAttach and used by AtModalClickClose, so attach must come before a close
        /// touch.
        /// </summary>
        ModalViewModel myModalView;

        private void Start()
        {
            base.Start();
            // The format "+#;-#;0" signs every value: 10 becomes "+10", -5 becomes "-5" and 0
            // becomes "0".
            bonus_card.text = GetMHModule<SingleScoreMHModule>().fundation_multiplier.AsInt.ToString("+#;-#;0");
            penalty_card.text = GetMHModule<SingleScoreMHModule>().from_foundation_penalty.AsInt.ToString("+#;-#;0");
            bonus_time.text = GetMHModule<SingleScoreMHModule>().second_bonus_timer.AsInt.ToString("+#;-#;0");
            bonus_noundo.text = GetMHModule<SingleScoreMHModule>().no_undo_bonus.AsInt.ToString("+#;-#;0");
            bonus_nowrong.text = GetMHModule<SingleScoreMHModule>().no_wrong_bonus.AsInt.ToString("+#;-#;0");

            // The key comes from the MHTextLocalization on the same object, so the template stays
            // the one set on that component.
            string explain_key = explain_time.gameObject.GetComponent<MHTextLocalization>().localizationKey;
            // The min placeholder uses integer division, so 150 seconds gives "2" and 59 gives
            // "0".
            explain_time.text = Language.Get(explain_key, new Dictionary<string, string>
            {
                {
                    "min",
                    (GetMHModule<SingleScoreMHModule>().max_seconds_timer_for_bonus.AsInt / 60).ToString()
                }
            });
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
            // Ends the modal through the view stored when it was attached.
            myModalView.Finish();
        }

        public void AtModalHide(ModalChannel.AtModalHide e)
        {

        }

        public void AtModalDetach(ModalChannel.AtModalDetach e)
        {
            // Drops everything this object registered on the global bus.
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
