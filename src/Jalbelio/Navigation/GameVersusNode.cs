/*
 * Navigation node for the versus game screen. On attach it shows the versus game modal, subscribes
 * to the game's finish and stop events and opens the pre-game ribbon as a modal screen. The
 * tournament manager is captured from a provider event in the constructor. When a game finishes,
 * it chooses between the tournament win screen and the tournament screen and then closes this
 * node's screen. A post-game ribbon is opened as soon as the game is about to stop.
 * GetResourcePaths and GetFeatureSlug describe the assets and slug the navigation layer uses for
 * this node.
 */
using System.Collections.Generic;
using Jalbelio.Events;
using Jalbelio.MHResources;
using Jalbelio.Navigation;
using Jalbelio.VersusSolitaire;
using Jalbelio.Modals;
using AlraVex;

namespace Jalbelio.Navigation
{
	public class GameVersusNode : Node
	{
		/// <summary>
		/// Set only by the provider listener in the constructor. AtGameFinished reads it without a
		/// null check, so a VersusTournamentManager must have been published before a game
		/// finishes.
		/// </summary>
		protected VersusTournamentManager tm;

		public GameVersusNode()
		{
			// The cast throws if the published instance is a BaseTournamentManager that is not a
			// VersusTournamentManager.
			Jalbelio.Events.EventBus.Instance.AddListener<Jalbelio.Events.StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, ev =>
			{
				tm = (VersusTournamentManager)ev.instance;
			});
		}

		public override bool IsValid(object args)
		{
			return true;
		}

		public override void Attach(MHScreen screen, object args)
		{
			destroyModalImmediatelyAtDetach = true;
			ignoreExitTransition = true;
			AttachModalWithCallback (GetResourceSlug ("GameVersusModal", null), screen);
			// Game listeners are registered on each attach, after the modal. The pre-game ribbon
			// is opened last.
			Jalbelio.Events.EventBus.Instance.AddListener<GameChannel.TheGameHasFinished>(this, AtGameFinished);
			Jalbelio.Events.EventBus.Instance.AddListener<GameChannel.BeforeStopGame>(this, AtBeforeStopGame);
			Jalbelio.Events.EventBus.Instance.Publish(new NavigationChannel.Open(new VersusNavigationChannel.PreGameRibbonScreen(Manager.ScreenType.Modal)));
		}

		public override void Deattach(MHScreen screen, object args)
		{

		}
		protected void AtGameFinished(GameChannel.TheGameHasFinished e)
		{
			// A tournament finished with its finale played leads to the win screen. Any other
			// state goes back to the tournament screen. Either way the node then closes its own
			// screen.
			if (tm.versusTournament.IsFinishedWithFinalePlayed()) {
				eventBus.Publish(new NavigationChannel.Continue(new MHNavigationChannel.TournamentWinMetaScreen()));
			}else{
				eventBus.Publish(new NavigationChannel.Continue(new MHNavigationChannel.TournamentMetaScreen()));
			}

			eventBus.Publish(new NavigationChannel.Close(screen));



		}

		protected void AtBeforeStopGame(GameChannel.BeforeStopGame e)
		{
			// Opens the post-game ribbon as soon as the game is about to stop.
			eventBus.Publish(new NavigationChannel.Open(new VersusNavigationChannel.PostGameRibbonScreen()));
		}

		public override NodeResources GetResourcePaths()
		{
			// Lists the modal plus the skin elements the game builds, as feature and element slug
			// pairs. Card, pile, score, floating score, new game button and timer pieces are
			// Pooled, while the board, foundations, piles, deck and action buttons are Required.
			// The modal slug matches the one Attach uses.
			return new NodeResources(
				new List<ResourceOptions>()
				{
					new ResourceOptions(GetResourceSlug("GameVersusModal", null), ResourceType.Required, 1),

					//Pooled resources
					new ResourceOptions(new FeatureSkinElementSlugs("Card", "Card"), ResourceType.Pooled, 110),
					new ResourceOptions(new FeatureSkinElementSlugs("Pile", "Pile"), ResourceType.Pooled, 60),
					new ResourceOptions(new FeatureSkinElementSlugs("ScoreText", "ScoreTextContainer"), ResourceType.Pooled, 2),

					new ResourceOptions(new FeatureSkinElementSlugs("NewGameButton", "NewGameButton"), ResourceType.Pooled, 2),


					new ResourceOptions(new FeatureSkinElementSlugs("ScoreProgressBar", "ScoreProgressBarBottom"), ResourceType.Pooled, 1),
					new ResourceOptions(new FeatureSkinElementSlugs("ScoreProgressBar", "ScoreProgressBarTop"), ResourceType.Pooled, 1),
					new ResourceOptions(new FeatureSkinElementSlugs("FloatingScores", "ScoreAnimationNumber"), ResourceType.Pooled, 40),

					new ResourceOptions(new FeatureSkinElementSlugs("EndGameTimer", "EndGameTimerBottom"), ResourceType.Pooled, 1),
					new ResourceOptions(new FeatureSkinElementSlugs("EndGameTimer", "EndGameTimerTop"), ResourceType.Pooled, 1),

					new ResourceOptions(new FeatureSkinElementSlugs("PlayerBoard", "SolitaireBoard"), ResourceType.Required, 1),

                    new ResourceOptions(new FeatureSkinElementSlugs("PlayerBoard", "PlayerFoundationBottom"), ResourceType.Required, 1),
                    new ResourceOptions(new FeatureSkinElementSlugs("PlayerBoard", "PlayerFoundationTop"), ResourceType.Required, 1),
                    new ResourceOptions(new FeatureSkinElementSlugs("PlayerBoard", "GameboardPilesBottom"), ResourceType.Required, 1),
                    new ResourceOptions(new FeatureSkinElementSlugs("PlayerBoard", "GameboardPilesTop"), ResourceType.Required, 1),

					new ResourceOptions(new FeatureSkinElementSlugs("DeckContainer", "DeckContainerBottom"), ResourceType.Required, 1),
					new ResourceOptions(new FeatureSkinElementSlugs("DeckContainer", "DeckContainerTop"), ResourceType.Required, 1),

					new ResourceOptions(new FeatureSkinElementSlugs("MagicButton", "ButtonMagicUse"), ResourceType.Required, 1),
					new ResourceOptions(new FeatureSkinElementSlugs("UndoButton", "UndoButton"), ResourceType.Required, 1),
					new ResourceOptions(new FeatureSkinElementSlugs("HintButton", "HintButton"), ResourceType.Required, 1),
				}
			);
		}

		public override string GetFeatureSlug()
		{
			// Same string as the modal slug requested in Attach and GetResourcePaths.
			return "GameVersusModal";
		}
	}
}
