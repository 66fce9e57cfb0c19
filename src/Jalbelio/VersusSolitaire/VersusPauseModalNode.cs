/*
 * Navigation node for the versus pause screen, built from the versus start-game modal skin. After
 * the modal is attached, it sets isStartGame to false on the ribbon view model inside the modal.
 * It requests two pooled pause buttons as its resources.
 */
using Jalbelio.Events;
using Jalbelio.MHResources;
using Jalbelio.Navigation;
using Jalbelio.Modals;
using System.Collections.Generic;
using UnityEngine;
using AlraVex;

namespace Jalbelio.VersusSolitaire
{
	public class VersusPauseModalNode : Node
	{
		public VersusPauseModalNode ()
		{

		}

		public override bool IsValid (object args)
		{
			return true;
		}

		public override void Attach (MHScreen screen, object args)
		{
			AttachModalWithCallback (new FeatureSkinElementSlugs("StartGameModal", "VersusStartGameModal"), screen);
		}

		protected override void AfterAttachOnScene (Modal model, ModalViewModel modalView)
		{
			base.AfterAttachOnScene (model, modalView);
			modalView.gameObject.GetComponentInChildren<VersusStartGameRibbonVM> ().isStartGame = false;
		}

		public override void Deattach(MHScreen screen, object args)
		{
		}
			
		public override NodeResources GetResourcePaths ()
		{
			return new NodeResources(
				new List<ResourceOptions>()
				{
					new ResourceOptions(new FeatureSkinElementSlugs("PauseModal", "PauseButton"), ResourceType.Pooled, 2)
				}
			);
		}

		public override string GetFeatureSlug ()
		{
			return "VersusPauseModal";
		}
	}
}
