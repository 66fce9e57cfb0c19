using System.Collections.Generic;
using Jalbelio.Events;
using Jalbelio.MHResources;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Converting diamonds into magic when a round wants magic: valid only while the user has none.
	/// </summary>
	public class ConvertDuringRoundNode : Node
	{
		public override bool IsValid(object args)
		{
			int magic = -1;
			EventBus.Instance.Publish(new Jalbelio.Currencies.CurrenciesChannel.GetAvailableCurrency<Jalbelio.Currencies.Currency.Magic>(q => magic = q));
			return magic == 0;
		}

		public override void Attach( MHScreen screen, object args )
		{
			AttachModalWithCallback( GetResourceSlug( "ShopModal" ), screen );
		}

		public override NodeResources GetResourcePaths()
		{
			return new NodeResources( new List<ResourceOptions>() {
				new ResourceOptions( GetResourceSlug( "ShopModal" ), ResourceType.Required, 1 )
			} );
		}

		public override string GetFeatureSlug()
		{
			return "ConvertDuringRound";
		}
	}
}
