using Jalbelio.Events;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Congratulates after a practice round; valid only when the last round played was practice.
	/// </summary>
	public class AfterPracticeNode : Node
	{
		protected bool lastRoundWasPractice;

		public AfterPracticeNode()
		{
			EventBus.Instance.AddListener<NavigationChannelTournament.TournamentRoundEnd>(this, e => lastRoundWasPractice = e.WasPractice());
		}

		public override bool IsValid(object args)
		{
			return lastRoundWasPractice;
		}
	}
}
