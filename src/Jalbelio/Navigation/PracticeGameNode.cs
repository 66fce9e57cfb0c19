using AlraVex;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// A practice round, one against one. The practice game is a step of the main tutorial: it opens
	/// while that is not finished, no tournament runs and none has been practised.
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

		/// <summary>
		/// After practice, the flow that opened it goes on.
		/// </summary>
		protected override MHScreen GetAfterRoundScreen(ResultType result)
		{
			return null;
		}
	}
}
