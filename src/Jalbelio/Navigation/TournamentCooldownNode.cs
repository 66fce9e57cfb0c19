using AlraVex;
using Jalbelio.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Shows the time left of the tournament cooldown, in its modal's "Panel/Time" text, as M:SS.
	/// </summary>
	public class TournamentCooldownNode : Node
	{
		protected TournamentManager tournamentManager;

		public TournamentCooldownNode()
		{
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, (ev) => tournamentManager = ev.instance as TournamentManager);
		}

		protected override void CustomModalSetup(GameObject go)
		{
			int seconds = tournamentManager == null ? 0 : tournamentManager.GetCooldownSecondsRemained();
			go.transform.Find("Panel/Time").GetComponent<Text>().text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
		}
	}
}
