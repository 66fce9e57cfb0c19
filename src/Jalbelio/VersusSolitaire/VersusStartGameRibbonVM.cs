/*
 * Runs the two-player ready ribbon shown before a game or while a game is paused. Init attaches
 * one "VersusStartGamePlayerRibbon" into each of two slots plus a quit button, counts ribbons in
 * playerCount, and tallies ready presses in playersReady. Once the ready buttons have shown and
 * every ribbon is ready, BothPlayersAreReady plays the "EXIT" tweens. Their completion publishes
 * PlayersReady and, mid-game, resumes the game. With isStartGame false the ribbon also pauses the
 * game at start and closes itself when the game stops, finishes or shows results.
 */
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Navigation;
using AlraVex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Jalbelio.VersusSolitaire
{
    public class VersusStartGameRibbonVM : MHBehaviour
    {
        /// <summary>
        /// True for the pre-game ribbon, false for the variant that pauses and later resumes a
        /// running game; the value travels with PlayersReady and with the quit screen request.
        /// </summary>
        public bool isStartGame = true;
        /// <summary>
        /// Incremented once per attached ribbon, so it reaches 2 after both slots are filled.
        /// </summary>
        private int playerCount = 0;
        private int playersReady = 0;
        /// <summary>
        /// Set once the exit has begun; after that, ready presses and further exit requests are
        /// ignored.
        /// </summary>
        private bool startedExit = false;
        private Button quitButton;
        private int round;
        /// <summary>
        /// Stays false until a ready button raises AtShow, and until then BothPlayersAreReady does
        /// nothing.
        /// </summary>
        private bool isReadyToTakeInput = false;

        private void Start()
        {
            base.Start();
            Init();
        }

        private void Init()
        {
            // Only the mid-game variant pauses the game and reacts to it stopping, finishing or
            // showing results.
            if (!isStartGame)
	        {
                EventBus.Instance.Publish<GameChannel.PauseGame>(new GameChannel.PauseGame());
	            EventBus.Instance.AddListener<GameChannel.BeforeStopGame>(this, AtBeforeStopGame);
			    EventBus.Instance.AddListener<GameChannel.TheGameHasFinished>(this, AtGameHasFinished);
                EventBus.Instance.AddListener<TournamentChannel.GameResultsModalAnimationInStarted>(this, AtGameResultsModalAnimationInStarted);
	        }

            EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, (ev) => {
                // The round comes from the tournament manager provider cast to
                // VersusTournamentManager; each ribbon's text shows whatever round holds when that
                // ribbon is set up.
                round = ((VersusTournamentManager)ev.instance).versusTournament.GetRoundNumber();
                return;
            });
            
            SlotChannel.CustomModalSetup setup = new SlotChannel.CustomModalSetup((go) => {
                GameObjectHelper.ResetLocalPositionScaleRotation(go);
                VersusPlayerReadyButton vpb = go.GetComponentInChildren<VersusPlayerReadyButton>();
                // Removing before adding keeps a single subscription even if the same ready button
                // goes through this setup twice.
                vpb.OnReadyButtonPressed -= PlayerClickedStart;
                vpb.OnReadyButtonPressed += PlayerClickedStart;
                vpb.AtShow.AddListener(AtShowReadyButtons);
                // The count rises before the RibbonText lookup, so a prefab without that child
                // still counts as a player.
                playerCount++;

                var rg = go.transform.Find("Container/Background/RIbbon/RibbonText");
                                
                if (rg == null)
                {
                    Debug.LogError("VersusStartGameRibbonVM cannot find in prefab RibbonText in " + go.name);
                    return;
                }

                // Example: with round 3, the "GAME_START_ROUND" text gets round_number "3".
                rg.gameObject.GetComponent<Text>().text = Language.Get(
                    "GAME_START_ROUND", new Dictionary<string, string>()
                {
                    {"round_number", round.ToString()}
                });
                return;
            });
            
            // One setup callback serves both the bottom and top slots, so each ribbon increments
            // playerCount and wires its own button.
            eventBus.Publish<SlotChannel.AttachPrefab>(new SlotChannel.AttachPrefab("StartGameModal", "VersusStartGamePlayerRibbon", "user_bottom_start_ribbon", setup, this.gameObject));
            eventBus.Publish<SlotChannel.AttachPrefab>(new SlotChannel.AttachPrefab("StartGameModal", "VersusStartGamePlayerRibbon", "user_top_start_ribbon", setup, this.gameObject));

            eventBus.Publish<GameVersusChannel.StartGameModalAnimationIn>(new GameVersusChannel.StartGameModalAnimationIn());

            eventBus.Publish<SlotChannel.AttachPrefab>(new SlotChannel.AttachPrefab(
                "MainMenuModal",
                "QuitButton", 
                "ver_quit_button",
                new SlotChannel.CustomModalSetup((go) =>
                {
                    quitButton = go.GetComponent<Button>();
                    quitButton.onClick.AddListener(PlayerPressedQuitButton);
                    // The quit button stays hidden until AtShowReadyButtons shows it and enables
                    // input at the same time.
                    quitButton.gameObject.SetActive(false);
                    return;
                }),
                this.gameObject
            )
            );
        }

        private void AtShowReadyButtons()
        {
            quitButton.gameObject.SetActive(true);
            isReadyToTakeInput = true;
        }

        private void PlayerPressedQuitButton()
        {
            EventBus.Instance.Publish<NavigationChannel.Open>(new NavigationChannel.Open(new VersusNavigationChannel.QuitScreen(Manager.ScreenType.Modal), isStartGame));
        }

        private void PlayerClickedStart(bool pressedState)
        {
            if(startedExit)
            {
                return;
            }

            // Example: with playerCount 2, one press makes playersReady 1 and returns, a release
            // takes it back to 0, and presses by both players bring it to 2 and start the exit.
            if(pressedState)
            {
                playersReady++;
            }
            else
            {
                playersReady--;
            }

            if(playersReady < playerCount)
            {
                return;
            }
            BothPlayersAreReady();
        }

        public void BothPlayersAreReady()
        {
            // Also reached from AtModalClickClose, AtBeforeStopGame and the debug starter; the
            // guards stop a second exit and any exit before the buttons have shown.
            if(startedExit || !isReadyToTakeInput)
            {
                return;
            }
            // The quit button is unwired and hidden so the quit screen can no longer be opened
            // once the exit has begun.
            quitButton.onClick.RemoveAllListeners();
            quitButton.gameObject.SetActive(false);
            quitButton = null;
            startedExit = true;
            DG.Tweening.DOTweenAnimation[] anims = gameObject.GetComponentsInChildren<DG.Tweening.DOTweenAnimation>();
            foreach (var item in anims)
            {
                // Only tweens with id "EXIT" are replayed, and PlayersReady is published only
                // through the onComplete listener added below, one per matching tween that has an
                // onComplete.
                if (item.id == "EXIT")
                {
                    item.tween.Restart(true);
                    item.tween.PlayForward();
                    if (item.hasOnComplete)
                    {
                        item.onComplete.AddListener(AtFinishExitAnimation);
                    }
                }
            }
        }

        private void AtFinishExitAnimation()
        {
            // VersusStartGameModal finishes the modal when it receives PlayersReady.
            eventBus.Publish<GameVersusChannel.PlayersReady>(new GameVersusChannel.PlayersReady(isStartGame));

            if(!isStartGame)
            {
                EventBus.Instance.Publish<GameChannel.ResumeGame>(new GameChannel.ResumeGame());
		    }
        }

        public void AtBeforeStopGame(GameChannel.BeforeStopGame e)
	    {
            // Mid-game, if the game stops before the ready buttons have shown, the ribbon closes
            // at once, because BothPlayersAreReady would return without doing anything.
            if(!isStartGame && !isReadyToTakeInput)
		    {
                ForceClose();
			    return;
            }
		    BothPlayersAreReady();
		}	

		private void AtGameHasFinished(GameChannel.TheGameHasFinished e)
		{
            ForceClose();
		}

        private void AtGameResultsModalAnimationInStarted(TournamentChannel.GameResultsModalAnimationInStarted ev)
	    {
            ForceClose();
	    }

        /// <summary>
        /// Shared by the stop, finish and results paths: it kills child tweens, finishes the modal
        /// through VersusStartGameModal.Close, drops bus listeners and deactivates this object.
        /// </summary>
        private void ForceClose()
        {
			AnimationHelper.KillDOTweenAnimationsInChildren(this.gameObject);
			GetComponent<VersusStartGameModal>().Close();
			EventBus.Instance.RemoveAllListeners(this);
			gameObject.SetActive(false);
		}

        private void OnDestroy()
        {
            EventBus.Instance.RemoveAllListeners(this);
        }
    }
}
