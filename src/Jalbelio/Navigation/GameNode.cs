using System.Collections.Generic;
using Jalbelio.Events;
using Jalbelio.MHResources;
using AlraVex;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// The tournament round screen: the round's modal, with the game start modal over it. When the
	/// game ends, the game-end screens open, then the after-round list its result calls for.
	/// </summary>
	public class GameNode : Node
	{
		protected TournamentManager tm;
		protected MHScreen afterRound;

		public GameNode()
		{
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, ev => tm = ev.instance as TournamentManager);
			EventBus.Instance.AddListener<NavigationChannel.AutoClose>(this, AtScreenClosed);
		}

		public override bool IsValid(object args)
		{
			return tm != null && tm.IsTournamentStarted();
		}

		public override void Attach(MHScreen screen, object args)
		{
			destroyModalImmediatelyAtDetach = true;
			ignoreExitTransition = true;
			AttachModalWithCallback(GetResourceSlug("GameModal"), screen);
			eventBus.AddListener<GameChannel.TheGameHasFinished>(this, AtGameFinished);
			eventBus.Publish(new NavigationChannel.Open(new MHNavigationChannel.GameStartMetaScreen()));
		}

		/// <summary>
		/// The tournament manager has recorded the result by now (it listens from the app's start).
		/// </summary>
		protected virtual void AtGameFinished(GameChannel.TheGameHasFinished e)
		{
			eventBus.RemoveListener<GameChannel.TheGameHasFinished>(this, AtGameFinished);
			afterRound = GetAfterRoundScreen(e.gameResult.GetResult());
			eventBus.Publish(new NavigationChannel.Continue(new MHNavigationChannel.GameEndMetaScreen()));
			eventBus.Publish(new NavigationChannel.Close(screen));
		}

		/// <summary>
		/// A won round goes to the tree (the final's win to the win screens), a draw to the
		/// tournament screens again, a loss or forfeit to the lose screens.
		/// </summary>
		protected virtual MHScreen GetAfterRoundScreen(ResultType result)
		{
			switch (result)
			{
				case ResultType.Won:
				case ResultType.Won4K:
					if (((TournamentModel)tm.GetCurrentTournamentModel()).IsFinishedWithFinalePlayed())
						return new MHNavigationChannel.TournamentWinMetaScreen();
					return new MHNavigationChannel.TournamentAfterMetaScreen();
				case ResultType.Draw:
					return new MHNavigationChannel.TournamentMetaScreen();
				default:
					return new MHNavigationChannel.TournamentLoseMetaScreen();
			}
		}

		/// <summary>
		/// The after-round list opens once the results modal has closed.
		/// </summary>
		protected virtual void AtScreenClosed(NavigationChannel.AutoClose e)
		{
			if (e.sender is MHNavigationChannel.GameResultsScreen && afterRound != null)
			{
				MHScreen next = afterRound;
				afterRound = null;
				eventBus.Publish(new NavigationChannel.Open(next));
			}
		}

		public override NodeResources GetResourcePaths()
		{
			return new NodeResources(new List<ResourceOptions>()
			{
				new ResourceOptions(GetResourceSlug("GameModal"), ResourceType.Required, 1),
				new ResourceOptions(new FeatureSkinElementSlugs("PlayerBoard", "SolitaireBoardKlondike"), ResourceType.Required, 1),
				new ResourceOptions(new FeatureSkinElementSlugs("Card", "Card"), ResourceType.Pooled, 52),
				new ResourceOptions(new FeatureSkinElementSlugs("Pile", "Pile"), ResourceType.Pooled, 13),
			});
		}

		public override string GetFeatureSlug()
		{
			return "GameModal";
		}
	}
}
