using System.Collections.Generic;
using AlraVex;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Modals;
using UnityEngine.UI;

namespace Jalbelio.VersusSolitaire
{
	/// <summary>
	/// The win screen after a versus final: it names the winner of the final; Continue (or close)
	/// closes it.
	/// </summary>
	public class WinLocalTournamentModal : MHBehaviour, IModalEventListener
	{
		public Text winnerText;

		private ModalViewModel myModalView;

		public void AtModalAttach(ModalChannel.AtModalAttach e)
		{
			myModalView = e.modalViewModel;
			Player winner = null;
			eventBus.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, ev =>
			{
				winner = ((VersusTournamentManager)ev.instance).versusTournament.GetCurrentUserMatch().GetWinner();
			});
			eventBus.RemoveAllListeners(this);
			winnerText.text = Language.Get("WIN_LOCAL_TOURNAMENT", new Dictionary<string, string>() { { "player_name", winner.GetFirstName() } });
		}

		public void AtModalShow(ModalChannel.AtModalShow e) {}

		public void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e) {}

		public void AtModalClickClose(ModalChannel.AtModalTouchClose e)
		{
			Continue();
		}

		public void AtModalHide(ModalChannel.AtModalHide e) {}

		public void AtModalDetach(ModalChannel.AtModalDetach e) {}

		public void AtModalEnter(ModalChannel.AtModalEnter e) {}

		public void AtModalExit(ModalChannel.AtModalExit e) {}

		public void AtModalInAnimationFinished(ModalChannel.AtModalInAnimationFinished e) {}

		public void AtModalOutAnimationFinished(ModalChannel.AtModalOutAnimationFinished e) {}

		public void Continue()
		{
			myModalView.Finish();
		}
	}
}
