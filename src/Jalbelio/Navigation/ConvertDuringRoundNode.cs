using Jalbelio.Events;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Converting diamonds into magic when a round wants magic: valid only while the user has none.
	/// </summary>
	public class ConvertDuringRoundNode : MagicShopNode
	{
		public override bool IsValid(object args)
		{
			int magic = -1;
			EventBus.Instance.Publish(new Jalbelio.Currencies.CurrenciesChannel.GetAvailableCurrency<Jalbelio.Currencies.Currency.Magic>(q => magic = q));
			return magic == 0;
		}

		public override string GetFeatureSlug()
		{
			return "ConvertDuringRound";
		}
	}
}
