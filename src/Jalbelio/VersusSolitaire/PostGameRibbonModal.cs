using System.Collections;
using System.Collections.Generic;
using AlraVex;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Modals;
using UnityEngine;
using UnityEngine.UI;

namespace Jalbelio.VersusSolitaire
{
	/// <summary>
	/// The ribbon shown when a versus round stops. Once the result is in, it names the round's
	/// winner (or a draw) and closes itself after showSeconds, or at once on Continue, so that the
	/// flow goes on to the win screen or the next tournament.
	/// </summary>
	public class PostGameRibbonModal : MHBehaviour, IModalEventListener
	{
		public Text resultText;
		public float showSeconds = 3f;

		private ModalViewModel myModalView;

		public void AtModalAttach(ModalChannel.AtModalAttach e)
		{
			myModalView = e.modalViewModel;
			// Opened at BeforeStopGame; the result follows.
			eventBus.AddListener<GameChannel.TheGameHasFinished>(this, AtGameFinished);
		}

		public void AtModalShow(ModalChannel.AtModalShow e) {}

		public void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e) {}

		public void AtModalClickClose(ModalChannel.AtModalTouchClose e)
		{
			Continue();
		}

		public void AtModalHide(ModalChannel.AtModalHide e) {}

		public void AtModalDetach(ModalChannel.AtModalDetach e)
		{
			eventBus.RemoveAllListeners(this);
		}

		public void AtModalEnter(ModalChannel.AtModalEnter e) {}

		public void AtModalExit(ModalChannel.AtModalExit e) {}

		public void AtModalInAnimationFinished(ModalChannel.AtModalInAnimationFinished e) {}

		public void AtModalOutAnimationFinished(ModalChannel.AtModalOutAnimationFinished e) {}

		public void Continue()
		{
			myModalView.Finish();
		}

		/// <summary>
		/// The tournament manager has recorded the round's winner before this runs.
		/// </summary>
		private void AtGameFinished(GameChannel.TheGameHasFinished e)
		{
			eventBus.RemoveAllListeners(this);
			Player winner = null;
			eventBus.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, ev =>
			{
				winner = ((VersusTournamentManager)ev.instance).versusTournament.GetCurrentUserMatch().GetWinner();
			});
			eventBus.RemoveAllListeners(this);

			if (winner != null)
			{
				resultText.text = Language.Get("POST_GAME_ROUND_WINNER", new Dictionary<string, string>() { { "player_name", winner.GetFirstName() } });
			}
			else
			{
				resultText.text = Language.Get("POST_GAME_ROUND_DRAW");
			}
			StartCoroutine(FinishAfterShowing());
		}

		private IEnumerator FinishAfterShowing()
		{
			yield return new WaitForSeconds(showSeconds);
			Continue();
		}
	}
}
