namespace Jalbelio.Navigation
{
	/// <summary>
	/// Shows its feature's modal. The practice game is a step of the main tutorial: it opens while
	/// that is not finished.
	/// </summary>
	public class PracticeGameNode : Node
	{
		protected Jalbelio.Framework.FTUE.IFtueStorage ftueStorage;

		public PracticeGameNode()
		{
			Jalbelio.Events.EventBus.Instance.AddListener<Jalbelio.Events.StickyChannel.ProviderRequestAsync<Jalbelio.Framework.FTUE.IFtueStorage>>(this, (ev) => ftueStorage = ev.instance);
		}

		public override bool IsValid(object args)
		{
			return ftueStorage != null && !ftueStorage.HasFinished("main");
		}
	}
}
