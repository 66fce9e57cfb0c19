using AlraVex;
using Jalbelio.Events;
using Jalbelio.Modals;
using UnityEngine;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Over the round screen before play: names the round and the opponent; the round starts when it
	/// closes. Valid while there is a round to play.
	/// </summary>
	public class GameStartNode : Node
	{
		protected TournamentManager tm;

		public GameStartNode()
		{
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, ev => tm = ev.instance as TournamentManager);
		}

		public override bool IsValid(object args)
		{
			return tm != null && (tm.IsTournamentStarted() || tm.GetPracticeGameModel() != null);
		}

		protected override void CustomModalSetup(GameObject go)
		{
			PlayerMatch match = GameTournament.GetUserMatch(tm);
			Player opponent = match.player1.isLocalPlayer ? match.player2 : match.player1;
			go.GetComponent<ContinueModal>().text.text = "Round " + GameTournament.GetRound(tm).GetRoundNumber() + " against " + opponent.GetFirstName();
		}
	}
}
