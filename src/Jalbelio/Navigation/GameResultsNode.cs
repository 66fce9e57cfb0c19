using AlraVex;
using Jalbelio.Events;
using Jalbelio.Modals;
using UnityEngine;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Shows the last game's result (nothing when no game has ended yet).
	/// </summary>
	public class GameResultsNode : Node
	{
		protected BaseTournamentManager tm;

		public GameResultsNode()
		{
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, ev => tm = ev.instance);
		}

		protected override void CustomModalSetup(GameObject go)
		{
			IEndGameResult result = tm == null ? null : tm.GetGameResult();
			go.GetComponent<ContinueModal>().text.text = result == null ? "" : result.GetResult().ToString();
		}
	}
}
