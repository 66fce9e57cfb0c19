/*
 * Navigation node for the main menu: it attaches the main-menu prefab as a modal and declares the
 * resources it needs. Whether it is valid depends on the FTUE storage reporting that "main" has
 * finished.
 */
using System.Collections.Generic;
using Jalbelio.Events;
using Jalbelio.Framework.FTUE;
using Jalbelio.MHResources;
using Jalbelio.Navigation;

public class MainMenuNode : Node
{
	public MainMenuNode()
	{
	}

	public override bool IsValid(object args)
	{
		bool valid = true;
		
		// The result reflects the storage only if this listener runs before the return; otherwise
		// valid stays true.
		EventBus.Instance.AddListener<Jalbelio.Events.StickyChannel.ProviderRequestAsync<IFtueStorage>>(this, (ev) =>
		{
			valid = ev.instance.HasFinished("main");
		});
		return valid;
	}
	
	public override void Attach(MHScreen screen, object args)
	{
		AttachModalWithCallback(new FeatureSkinElementSlugs(GetFeatureSlug(), "MainMenuPrefab", null), screen);
	}

	public override void Deattach(MHScreen screen, object args)
	{
	}

	public override NodeResources GetResourcePaths()
	{
		// The menu prefab and extras button must load; the two Facebook buttons come from a pool.
		return new NodeResources(new List<ResourceOptions>()
		{
			new ResourceOptions(GetResourceSlug("MainMenuPrefab", null), ResourceType.Required),
			new ResourceOptions(new FeatureSkinElementSlugs("MainMenuExtras", "ExtrasBtn", null), ResourceType.Required),
			new ResourceOptions(new FeatureSkinElementSlugs("MainMenuExtras", "FacebookLogin", null), ResourceType.Pooled),
			new ResourceOptions(new FeatureSkinElementSlugs("MainMenuExtras", "FacebookLogout", null), ResourceType.Pooled),
		});
	}
	
	public override string GetFeatureSlug()
	{
		return "MainMenuModal";
	}
}
