/*
 * Opens the quit menu as a navigation node. Attach shows the QuitMenuModal resource, and
 * GetResourcePaths declares the same slug as a required resource, so the two strings must stay in
 * step.
 */
using System.Collections.Generic;

using Jalbelio.Modals;
using Jalbelio.MHResources;

using UnityEngine;

namespace Jalbelio.Navigation
{
	public class QuitMenuNode : Node
	{
		public override bool IsValid (object args)
		{
			return true;
		}

		override public void Attach(MHScreen screen, object args)
		{
			AttachModalWithCallback(GetResourceSlug("QuitMenuModal"), screen);
		}

		override public void Deattach(MHScreen screen, object args)
		{
		}

		/// <summary>
		/// Shares the QuitScreen feature slug with QuitScreenNode.
		/// </summary>
		public override string GetFeatureSlug()
		{
			return "QuitScreen";
		}

		public override NodeResources GetResourcePaths()
		{
			return new NodeResources(new List<ResourceOptions>
			{
				new ResourceOptions(GetResourceSlug("QuitMenuModal"),ResourceType.Required,1)
			});
		}
	}
}
