using Jalbelio.MHResources;
using Jalbelio.Tower;
using System.Collections.Generic;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Node of the tower's round: one player's board on the Klondike board the other rounds use. The
	/// round's screen closes after its end animation.
	/// </summary>
	public class TowerGameNode : Node
	{
		public override void Attach(MHScreen screen, object args)
		{
			destroyModalImmediatelyAtDetach = true;
			AttachModalWithCallback(GetResourceSlug("TowerGameModal"), screen);
			eventBus.AddListener<TowerChannel.TowerCourtainEndGameAnimationFinished>(this, e => eventBus.Publish(new NavigationChannel.Close(screen)));
		}

		public override void Deattach(MHScreen screen, object args)
		{
			eventBus.RemoveAllListeners(this);
		}

		public override string GetFeatureSlug()
		{
			return "TowerGameModal";
		}

		public override NodeResources GetResourcePaths()
		{
			return new NodeResources(new List<ResourceOptions>()
			{
				new ResourceOptions(GetResourceSlug("TowerGameModal"), ResourceType.Required),
				new ResourceOptions(new FeatureSkinElementSlugs("PlayerBoard", "TowerBoard"), ResourceType.Required),
				new ResourceOptions(new FeatureSkinElementSlugs("Card", "Card"), ResourceType.Pooled, 52),
				new ResourceOptions(new FeatureSkinElementSlugs("Pile", "Pile"), ResourceType.Pooled, 13),
			});
		}
	}
}
