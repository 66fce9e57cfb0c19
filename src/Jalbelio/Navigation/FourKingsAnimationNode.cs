using AlraVex;
using Jalbelio.Events;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Shows the four kings after a round decided by them (Won4K or Lost4K).
	/// </summary>
	public class FourKingsAnimationNode : Node
	{
		protected BaseTournamentManager tm;

		public FourKingsAnimationNode()
		{
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, ev => tm = ev.instance);
		}

		public override bool IsValid(object args)
		{
			IEndGameResult result = tm == null ? null : tm.GetGameResult();
			return result != null && (result.GetResult() == ResultType.Won4K || result.GetResult() == ResultType.Lost4K);
		}
	}
}
