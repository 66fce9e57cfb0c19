/*
 * Navigation node for the versus main menu. It is always valid and attaches the "MainMenuPrefab"
 * resource as a modal. It needs nothing on detach, declares that prefab as its one required
 * resource, and reports "MainMenuModal" as its feature slug.
 */
using System.Collections.Generic;
using Jalbelio.MHResources;
namespace Jalbelio.Navigation
{
	public class VersusMainMenuNode : Node
	{
		public VersusMainMenuNode() : base()
		{
		}

		public override bool IsValid (object args)
		{
			return true;
		}

		public override void Attach (MHScreen screen, object args)
		{
            AttachModalWithCallback(GetResourceSlug("MainMenuPrefab"), screen);
		}

		public override void Deattach (MHScreen screen, object args)
		{
		}

		public override NodeResources GetResourcePaths ()
		{
			return new NodeResources (
				       new List<ResourceOptions> () {
					new ResourceOptions (GetResourceSlug("MainMenuPrefab"), ResourceType.Required, 1)


				}
			       );
		}

        public override string GetFeatureSlug()
        {
            return "MainMenuModal";
        }
	}
}
