using System.Collections.Generic;
using Jalbelio.MHResources;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Node of MagicShopScreen: its modal is the shop, which stays open over the screens below it
	/// until it is closed.
	/// </summary>
	public class MagicShopNode : Node
	{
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
			return "MagicShop";
		}
	}
}
