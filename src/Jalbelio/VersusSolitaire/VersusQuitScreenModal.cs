using AlraVex;
using Jalbelio.Base;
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
	public class VersusQuitScreenModal : MHBehaviour, IModalEventListener
	{
		[HideInInspector]
		public bool isStartGame;

		public GameObject startText;
		public GameObject pauseText;

		private ModalViewModel myModalView;

		public void AtModalAttach(ModalChannel.AtModalAttach e)
		{
			myModalView = e.modalViewModel;
			startText.SetActive(isStartGame);
			pauseText.SetActive(!isStartGame);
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
