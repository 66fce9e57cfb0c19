using AlraVex;
using Jalbelio.Events;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// The shop offered after a narrow loss: valid when the last game was lost by 1 to 5 points.
	/// </summary>
	public class NarrowLossShopNode : MagicShopNode
	{
		public const int narrowLossPoints = 5;

		protected BaseTournamentManager tm;

		public NarrowLossShopNode()
		{
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, ev => tm = ev.instance);
		}

		public override bool IsValid(object args)
		{
			EndGameResult result = tm == null ? null : tm.GetGameResult() as EndGameResult;
			int difference = result == null ? 0 : result.GetLossPointDifference();
			return difference > 0 && difference <= narrowLossPoints;
		}

		public override string GetFeatureSlug()
		{
			return "NarrowLossShop";
		}
	}
}
