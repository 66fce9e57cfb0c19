using AlraVex;
using Jalbelio.Events;
using Jalbelio.Modals;
using Jalbelio.Navigation;
using UnityEngine;

namespace Jalbelio.VersusSolitaire
{
	/// <summary>
	/// Versus quit confirmation. Continue (or close) goes back to the ribbons; Quit ends the versus
	/// tournament and goes back to the start of the app. isStartGame picks the text: leaving before
	/// the round (startText) or leaving a paused round (pauseText).
	/// </summary>
	public class VersusQuitScreenModal : ContinueModal
	{
		[HideInInspector]
		public bool isStartGame;

		public GameObject startText;
		public GameObject pauseText;

		public override void AtModalAttach(ModalChannel.AtModalAttach e)
		{
			base.AtModalAttach(e);
			startText.SetActive(isStartGame);
			pauseText.SetActive(!isStartGame);
		}

		public void Quit()
		{
			BaseTournamentManager tournamentManager = null;
			eventBus.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, e => tournamentManager = e.instance);
			eventBus.RemoveAllListeners(this);
			if (tournamentManager != null)
			{
				tournamentManager.EndTournament(false);
			}
			eventBus.Publish(new NavigationChannel.ResetStack());
		}
	}
}
