/*
 * Opens the in-game quit screen modal and hands it an optional isInTree flag. Attach stores the
 * flag from args and then attaches the modal. CustomModalSetup copies the flag onto the modal's
 * QuitScreenModal component.
 */
using System.Collections.Generic;

using Jalbelio.Modals;
using Jalbelio.MHResources;

using UnityEngine;

namespace Jalbelio.Navigation
{
	public class QuitScreenNode : Node
	{
		private bool? isInTree;
		
		public override bool IsValid (object args)
		{
			return true;
		}

		override public void Attach(MHScreen screen, object args)
		{
			// `as bool?` yields null for any args that is not a boxed bool, including null, so the
			// modal keeps its own default.
			isInTree = args as bool?;
			AttachModalWithCallback(GetResourceSlug("QuitScreenModal"), screen);
		}

		override public void Deattach(MHScreen screen, object args)
		{
		}

		public override string GetFeatureSlug()
		{
			return "QuitScreen";
		}

		protected override void CustomModalSetup(GameObject go)
		{
			if (isInTree.HasValue)
			{
				QuitScreenModal quitScreenModal = go.GetComponent<QuitScreenModal>();
				quitScreenModal.isInTree = isInTree.Value;
			}
		}

		public override NodeResources GetResourcePaths()
		{
			return new NodeResources(new List<ResourceOptions>
			{
				new ResourceOptions(GetResourceSlug("QuitScreenModal"),ResourceType.Required,1),
			});
		}
	}
}
