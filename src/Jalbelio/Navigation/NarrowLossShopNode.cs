using System.Collections.Generic;
using Jalbelio.MHResources;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Shows its feature's modal.
	/// </summary>
	public class NarrowLossShopNode : Node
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
			return "NarrowLossShop";
		}
	}
}
