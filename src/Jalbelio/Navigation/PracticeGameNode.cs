using AlraVex;
using Jalbelio.Events;
using Jalbelio.FTUE;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// A practice round, one against one. The practice game is a step of the main tutorial: it opens
	/// while that is not finished and no tournament runs, once. Its game-end screens open over it, and
	/// it closes (a tutorial step done) when the screen after practice has closed, so that the flow
	/// that opened it goes on from there.
	/// </summary>
	public class PracticeGameNode : GameNode
	{
		protected Jalbelio.Framework.FTUE.IFtueStorage ftueStorage;

		public PracticeGameNode()
		{
			Jalbelio.Events.EventBus.Instance.AddListener<Jalbelio.Events.StickyChannel.ProviderRequestAsync<Jalbelio.Framework.FTUE.IFtueStorage>>(this, (ev) => ftueStorage = ev.instance);
		}

		public override bool IsValid(object args)
		{
			return ftueStorage != null && !ftueStorage.HasFinished("main") && tm != null && !tm.IsTournamentStarted() && tm.GetPracticeGameModel() == null;
		}

		public override void Attach(MHScreen screen, object args)
		{
			tm.StartPracticeMatch();
			base.Attach(screen, args);
		}

		public override void Deattach(MHScreen screen, object args)
		{
			FtueStorageDefaultMobile storage = ftueStorage as FtueStorageDefaultMobile;
			if (storage != null)
			{
				storage.SetStepFor("main", storage.GetStepFor("main") + 1);
			}
		}

		protected override void AtGameFinished(GameChannel.TheGameHasFinished e)
		{
			eventBus.RemoveListener<GameChannel.TheGameHasFinished>(this, AtGameFinished);
			eventBus.Publish(new NavigationChannel.Open(new MHNavigationChannel.GameEndMetaScreen()));
		}

		protected override void AtScreenClosed(NavigationChannel.AutoClose e)
		{
			if (e.sender is MHNavigationChannel.AfterPracticeScreen)
			{
				eventBus.Publish(new NavigationChannel.Close(screen));
			}
		}
	}
}
