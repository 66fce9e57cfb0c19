/*
 * Shows one player's end-game countdown. AttachToBoard stores the player and the end manager's
 * bus, subscribes to game events and hides the view. The countdown itself arrives later with
 * StartEndGameTimer, and its status and step events then drive the view. When the countdown starts
 * the view is shown, and each step updates the M:S text and the last-seconds animation. When it
 * finishes, an ElapsedEndGameTimer for the player is published on the end manager's bus. Pause,
 * resume and stop events pause or resume the countdown and keep the animation in step with
 * gameIsRunning.
 */
using DG.Tweening;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Timers;
using AlraVex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Jalbelio.VersusSolitaire
{
	public class VersusEndGameTimer : MHBehaviour, IPoolRelease
	{
		public Text endGameTimerText;

		Player player;
		IEventBus endManagerBus;

		/// <summary>
		/// Step threshold at or below which the last-seconds animation plays.
		/// </summary>
		public int animationLastSeconds = 15;
		protected SmarterTimer countdown;
		protected bool animationLastSecondsIsRunning = false;
		public bool gameIsRunning = true;
		public string animationLastSecondsID =  string.Empty;


		public void AttachToBoard(IEventBus endManagerBus, Player player)
		{
			this.player = player;
			this.endManagerBus = endManagerBus;
			AttachListeners ();
			gameObject.SetActive (false);
		}

		private void AttachListeners()
		{
			Jalbelio.Events.EventBus.Instance.AddListener<GameChannel.PauseGame>(this, AtPauseGame);
			Jalbelio.Events.EventBus.Instance.AddListener<GameChannel.ResumeGame>(this, AtResumeGame);
			Jalbelio.Events.EventBus.Instance.AddListener<GameChannel.BeforeStopGame>(this, AtBeforeStopGame);
			endManagerBus.AddListener<BoardChannel.StartEndGameTimer>(this, AtStartEndGameTimer);
		}

		public void AtStartEndGameTimer(BoardChannel.StartEndGameTimer ev)
		{
			// Only the first timer is taken. Later StartEndGameTimer events are ignored until
			// DetachListeners clears countdown.
			if (countdown != null) {
				return;
			}
			countdown = ev.timer;

			countdown.StatusChanged.AddListener(AtCounterNewState);
			countdown.StepChanged.AddListener(AtUpdateEndGameTimer);

		}

		private void StopTimer()
		{
			if (countdown != null && countdown.CurrentStatus == SmarterCountdown.Status.Started)
				countdown.PauseCount();
		}

		private void AtCounterNewState(SmarterCountdown.Status newStatus)
		{
			// The text is refreshed on every status change, not only on steps.
			AtUpdateEndGameTimer (countdown);
			Log ("AtCounterNewState " + countdown.ToString());
			if (newStatus == SmarterCountdown.Status.Started){
				AnimationHelper.StartAllAnimationsInChildren(gameObject, "timer_show_animation");
				gameObject.SetActive (true);
			}


			if (newStatus == SmarterCountdown.Status.Finished) {
				endManagerBus.Publish (new BoardChannel.ElapsedEndGameTimer(player));
			}
		}

		private void AtUpdateEndGameTimer(SmarterCountdown updated)
		{
			UpdateLastSecondsAnimation ();
			endGameTimerText.text = countdown.GetCurrentStepAsClock ("M:S");
		}


		private void UpdateLastSecondsAnimation()
		{
			// The animation should run while the game is running and the countdown is in its last
			// animationLastSeconds. The flag stops it from being restarted or killed twice.
			bool active = gameIsRunning && countdown != null && countdown.GetCurrentStep() <= animationLastSeconds;
			// Worked case with animationLastSeconds 15: at step 20 nothing runs, and at step 15
			// the animation starts once. Pausing at step 10 makes active false and kills it, and
			// resuming starts it again.
			if (active) {
				if (animationLastSecondsIsRunning == false) {
					animationLastSecondsIsRunning = true;
					AnimationHelper.StartAllAnimationsInChildren (gameObject, animationLastSecondsID);
				} else {
					// Already rolling
				}

			} else {
				if (animationLastSecondsIsRunning == true) {
					animationLastSecondsIsRunning = false;
					AnimationHelper.KillDOTweenAnimationsInChildren (gameObject, animationLastSecondsID);
					Logger.Info ("killing timer_end_animation " + animationLastSecondsID);
				} else {
					// No running and nothing to do
				}

			}
		}

		private void AtBeforeStopGame(GameChannel.BeforeStopGame e)
		{
			// gameIsRunning is cleared first, so the UpdateLastSecondsAnimation calls kill any
			// last-seconds animation. The show animation is killed separately.
			gameIsRunning = false;
			DetachListeners ();
			StopTimer ();
			UpdateLastSecondsAnimation ();
			AnimationHelper.KillDOTweenAnimationsInChildren (gameObject, new List<string>(){"timer_show_animation"});
		}

		private void AtPauseGame (GameChannel.PauseGame ev)
		{
			gameIsRunning = false;
			if (countdown == null)
				return;

			countdown.PauseCount ();
			UpdateLastSecondsAnimation ();
		}

		private void AtResumeGame(GameChannel.ResumeGame ev)
		{
			gameIsRunning = true;
			if (countdown == null)
				return;
			countdown.ResumeCount ();
			UpdateLastSecondsAnimation ();
		}

		private void DetachListeners()
		{
			if (endManagerBus != null) {
				endManagerBus.RemoveAllListeners(this);
			}
			UpdateLastSecondsAnimation ();
			
			// Pauses the countdown and unhooks its events before dropping it, so a pooled view
			// stops reacting to an old timer.
			if (countdown != null) {
				countdown.PauseCount ();
				countdown.StatusChanged.RemoveListener(AtCounterNewState);
				countdown.StepChanged.RemoveListener(AtUpdateEndGameTimer);
				countdown = null;
			}
			
			Jalbelio.Events.EventBus.Instance.RemoveAllListeners(this);

			endManagerBus = null;
			player = null;
		}

		public void ReleaseObject()
		{
			DetachListeners();
		}
	}
}
