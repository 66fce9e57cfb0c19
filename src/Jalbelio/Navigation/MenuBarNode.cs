/*
 * Puts the menu bar modal on its screen and wires its Play and Profile buttons to publish Open
 * events for the tower's game meta screen and the profile modal. Attach also listens for AutoClose
 * and, when the sender is the tower screen, publishes Close for the bar's own screen. Deattach
 * drops the node's event-bus listeners, so the bar stops reacting once it is gone.
 */
using Jalbelio.Events;
using Jalbelio.MHResources;
using Jalbelio.Tower;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// Node of the tower's menu bar: its Play button opens the tower's round and its Profile button
	/// the settings. The bar goes when the tower closes.
	/// </summary>
	public class MenuBarNode : Node
	{
		public override void Attach(MHScreen screen, object args)
		{
			AttachModalWithCallback(GetResourceSlug("MenuBar"), screen);
			eventBus.AddListener<NavigationChannel.AutoClose>(this, e =>
			{
				if (e.sender is TowerNavigationChannel.TowerScreen)
				{
					eventBus.Publish(new NavigationChannel.Close(screen));
				}
			});
		}

		public override void Deattach(MHScreen screen, object args)
		{
			eventBus.RemoveAllListeners(this);
		}

		protected override void CustomModalSetup(GameObject go)
		{
			go.transform.Find("Play").GetComponent<Button>().onClick.AddListener(() =>
				eventBus.Publish(new NavigationChannel.Open(new TowerNavigationChannel.TowerGameMetaScreen())));
			go.transform.Find("Profile").GetComponent<Button>().onClick.AddListener(() =>
				eventBus.Publish(new NavigationChannel.Open(new TowerNavigationChannel.ProfileMenuScreen(Manager.ScreenType.Modal))));
		}

		public override string GetFeatureSlug()
		{
			return "MenuBar";
		}

		public override NodeResources GetResourcePaths()
		{
			// The slug matches the one Attach loads, so the menu bar prefab is listed as required
			// before the modal is attached.
			return new NodeResources(new List<ResourceOptions>() { new ResourceOptions(GetResourceSlug("MenuBar"), ResourceType.Required) });
		}
	}
}
