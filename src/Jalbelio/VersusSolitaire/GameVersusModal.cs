/*
 * Modal view for the versus game, reacting to modal lifecycle events. On attach it keeps the modal
 * view and waits for a single PlayersReady event, which it forwards to the GameVersus component on
 * the same GameObject. Touching close opens the versus pause modal only while that game is
 * running. Entering tells the node that its enter animation has finished, and detaching drops
 * every listener this object holds on the bus.
 */
using UnityEngine;
using UnityEngine.UI;
using AlraVex;
using Jalbelio.Events;
using DG.Tweening;

namespace Jalbelio.VersusSolitaire
{
	/// <summary>
	/// View modal versus game.
	/// </summary>
	[DisallowMultipleComponent]
	public class GameVersusModal : GameModalKlondike, Jalbelio.Modals.IModalEventListener {

		public void AtModalAttach(Jalbelio.Events.ModalChannel.AtModalAttach e)
		{
			myModalView = e.modalViewModel;
			Jalbelio.Events.EventBus.Instance.AddListener<GameVersusChannel.PlayersReady>(this,AtPlayersReady);
		}

		public void AtModalShow(Jalbelio.Events.ModalChannel.AtModalShow e)
		{
		}

		public void AtModalClickOverlay(Jalbelio.Events.ModalChannel.AtModalClickOverlay e)
		{
		}
		public void AtModalClickClose(Jalbelio.Events.ModalChannel.AtModalTouchClose e)
		{
			// A close touch does nothing while the game is not running, for example before the
			// start or while already paused.
			if (GetComponent<GameVersus> ().gameIsRunning) {
				Jalbelio.Events.EventBus.Instance.Publish<Jalbelio.Navigation.NavigationChannel.Open>(new Jalbelio.Navigation.NavigationChannel.Open(new VersusNavigationChannel.VersusPauseModalScreen(Jalbelio.Navigation.Manager.ScreenType.Modal)));
			}

		}

		public void AtModalHide(Jalbelio.Events.ModalChannel.AtModalHide e)
		{
		}

		public void AtModalDetach(Jalbelio.Events.ModalChannel.AtModalDetach e)
		{
			Jalbelio.Events.EventBus.Instance.RemoveAllListeners(this);
		}

		public void AtModalEnter(Jalbelio.Events.ModalChannel.AtModalEnter e)
		{
			myModalView.node.AfterEnterAnimationFinished();
		}

		public void AtModalExit(Jalbelio.Events.ModalChannel.AtModalExit e)
		{
		}

		public void AtModalInAnimationFinished(Jalbelio.Events.ModalChannel.AtModalInAnimationFinished e)
		{
		}
		public void AtModalOutAnimationFinished(Jalbelio.Events.ModalChannel.AtModalOutAnimationFinished e)
		{
		}

		private void AtPlayersReady(GameVersusChannel.PlayersReady e)
		{
			GetComponent<GameVersus> ().PlayersAreReady ();
			// The listener removes itself, so PlayersAreReady is forwarded at most once per
			// attach.
			Jalbelio.Events.EventBus.Instance.RemoveListener<GameVersusChannel.PlayersReady> (this,AtPlayersReady);
		}

	}
}
