/*
 * Pause button on the versus board, hidden until the game starts. Init wires the bus listeners, a
 * throttled click handler and the Button, then hides the object. StartGame and ResumeGame show it
 * and PauseGame hides it. A click opens the versus pause modal only while the GameVersus received
 * from the provider event reports the game running. On destroy, or when released to the pool, the
 * button's listeners and this object's bus listeners are removed first.
 */
using DG.Tweening;
using Jalbelio.Analytics;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Navigation;
using Jalbelio.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Jalbelio.VersusSolitaire
{
	public class PauseButtonBoardVM : MHBehaviour, IPoolRelease
	{
		protected ThrottleCallback click;
		protected GameVersus game;

		public void Init()
		{
			Jalbelio.Events.EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<GameVersus>>(this, ev =>
				{
				game = ev.instance;
				});
			Jalbelio.Events.EventBus.Instance.AddListener<GameVersusChannel.StartGame>(this, AtStartGame);
			Jalbelio.Events.EventBus.Instance.AddListener<GameChannel.PauseGame>(this,AtPauseGame);
			Jalbelio.Events.EventBus.Instance.AddListener<GameChannel.ResumeGame>(this,AtResumeGame);

			click = new ThrottleCallback(AtClick,"PauseButtonBoard");
			// throttleTime is set to 1. The Button calls the throttle's Trigger, not AtClick
			// directly.
			click.throttleTime = 1f;
			GetComponent<Button>().onClick.AddListener(click.Trigger);
			gameObject.SetActive(false);
		}
		protected void AtClick() {
			Log ("AtClick" + game.gameIsRunning);
			// game is set only by the provider event, so a click before it arrives would
			// dereference null.
			if (game.gameIsRunning) {
				Jalbelio.Events.EventBus.Instance.Publish<Jalbelio.Navigation.NavigationChannel.Open>(new Jalbelio.Navigation.NavigationChannel.Open(new VersusNavigationChannel.VersusPauseModalScreen(Jalbelio.Navigation.Manager.ScreenType.Modal)));
			}
		}
		protected void DetachListeners()
		{
			game = null;
			click = null;
			GetComponent<Button>().onClick.RemoveAllListeners();
			Jalbelio.Events.EventBus.Instance.RemoveAllListeners(this);
		}

		private void AtStartGame(GameVersusChannel.StartGame ev)
		{
			gameObject.SetActive(true);
		}

		private void AtPauseGame(GameChannel.PauseGame ev)
		{
			gameObject.SetActive(false);
		}

		private void AtResumeGame(GameChannel.ResumeGame ev)
		{
			gameObject.SetActive(true);
		}

		void OnDestroy()
		{
			DetachListeners ();
		}

		public void ReleaseObject()
		{
			DetachListeners ();
			PoolManager.ReleaseObject(gameObject);
		}
	}
}
