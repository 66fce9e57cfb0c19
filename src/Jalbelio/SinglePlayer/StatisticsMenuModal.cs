/*
 * Shows single-player statistics in a modal. Each time the modal is shown it reveals the close
 * button and asks the event bus for the StatsManager provider. For each stat it fills the Text on
 * the child named after the stat's label. Close finishes the modal and detach removes this
 * object's global bus listeners.
 */
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Modals;
using UnityEngine;
using UnityEngine.UI;

namespace Jalbelio.SinglePlayer
{
    public class StatisticsMenuModal : MHBehaviour, IModalEventListener
    {
        /// <summary>
        /// Set on attach; AtModalShow and AtModalClickClose both read it.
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
            // Data is reloaded on every show, so reopened modals reflect the latest stats.
            myModalView.ShowCloseButton();
            LoadData();
        }

        public void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e)
        {
        }

        public void AtModalClickClose(ModalChannel.AtModalTouchClose e)
        {
            myModalView.Finish();
        }

        public void AtModalHide(ModalChannel.AtModalHide e)
        {

        }

        public void AtModalDetach(ModalChannel.AtModalDetach e)
        {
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

        void LoadData()
        {
            // Load SP statistics
            EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<StatsManager>>(this, (e) =>
            {
                ShowData(e.instance);
            });
        }

        void ShowData(StatsManager statsManager)
        {
            // Child objects must be named exactly like the labels, such as GamesWon or BestTime; a
            // stat with no matching child, or a child with no Text, is skipped.
            foreach (StatsManager.StatValueWithLabel vl in statsManager.GetDataDictionary())
            {
                Transform tr = transform.FindChild(vl.label);
                if (tr != null)
                {
                    Text txt = tr.GetComponent<Text>();
                    if (txt != null)
                    {
                        // A blank-able stat at its default shows "-". Otherwise time stats are
                        // formatted as a clock, where 125 gives "02:05" and 3725 gives "01:02:05",
                        // and other stats show the plain number.
                        if (vl.canBeBlank && vl.value == vl.defaultValue)
                            txt.text = "-";
                        else if (vl.isTime)
                            txt.text = SinglePlayerStatsManager.SecondsToNiceTime(vl.value);
                        else
                            txt.text = vl.value.ToString();
                    }
                }
            }
        }
    }
}
