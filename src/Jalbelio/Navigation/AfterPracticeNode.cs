using Jalbelio.Events;
using Jalbelio.FTUE;
using Jalbelio.Framework.FTUE;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Congratulates after a practice round; valid only when the last round played was practice.
	/// Closing it is the main tutorial's last step.
	/// </summary>
	public class AfterPracticeNode : Node
	{
		protected bool lastRoundWasPractice;
		protected IFtueStorage ftueStorage;

		public AfterPracticeNode()
		{
			EventBus.Instance.AddListener<NavigationChannelTournament.TournamentRoundEnd>(this, e => lastRoundWasPractice = e.WasPractice());
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<IFtueStorage>>(this, ev => ftueStorage = ev.instance);
		}

		public override void Deattach(MHScreen screen, object args)
		{
			lastRoundWasPractice = false;
			FtueStorageDefaultMobile storage = ftueStorage as FtueStorageDefaultMobile;
			if (storage != null)
			{
				storage.SetStepFor("main", storage.GetStepFor("main") + 1);
			}
		}

		public override bool IsValid(object args)
		{
			return lastRoundWasPractice;
		}
	}
}
