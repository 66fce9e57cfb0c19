using System.Collections.Generic;
using AlraVex;
using Jalbelio.Events;
using Jalbelio.Modals;
using UnityEngine.UI;

namespace Jalbelio.VersusSolitaire
{
	/// <summary>
	/// The win screen after a versus final: it names the winner of the final; Continue (or close)
	/// closes it.
	/// </summary>
	public class WinLocalTournamentModal : ContinueModal
	{
		public Text winnerText;

		public override void AtModalAttach(ModalChannel.AtModalAttach e)
		{
			base.AtModalAttach(e);
			Player winner = null;
			eventBus.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, ev =>
			{
				winner = ((VersusTournamentManager)ev.instance).versusTournament.GetCurrentUserMatch().GetWinner();
			});
			eventBus.RemoveAllListeners(this);
			winnerText.text = Language.Get("WIN_LOCAL_TOURNAMENT", new Dictionary<string, string>() { { "player_name", winner.GetFirstName() } });
		}
	}
}
