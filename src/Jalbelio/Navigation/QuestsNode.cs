/*
 * Opens the Quests modal as a navigation node, but only in answer to a click. The constructor
 * subscribes to the quests-open click event, whose handler arms a one-shot flag. IsValid reports
 * true once per armed flag and clears it, so the node opens once per click. Attach opens the modal
 * through its skin slugs, and GetResourcePaths lists the modal, the pooled list rows and the
 * balance element it needs.
 */
using UnityEngine;
using Jalbelio.Events;
using Jalbelio.GPG;
using Jalbelio.MHResources;
using System.Collections.Generic;

namespace Jalbelio.Navigation {
	public class QuestsNode : Node {
		
		/// <summary>
		/// Armed by AtClickPlayOnQuestsModal and disarmed by the next IsValid call, so one click
		/// yields exactly one true.
		/// </summary>
		protected bool openAtNextCall = false;
		
		public QuestsNode () {
			// From construction on, every OpenQuestsClick event sets openAtNextCall.
			EventBus.Instance.AddListener<GPGChannel.OpenQuestsClick>(this, AtClickPlayOnQuestsModal);
		}

		public override bool IsValid (object args)
		{
			// Reading the flag also consumes it, so a second IsValid after the same click returns
			// false.
			if (openAtNextCall) {
				openAtNextCall = false;
				return true;
			}

			return false;
		}

		public override void Attach(MHScreen screen, object args) {
			AttachModalWithCallback(new FeatureSkinElementSlugs(GetFeatureSlug(), "modal", null), screen);
		}

		public override void Deattach(MHScreen screen, object args) {
			
		}

		protected void AtClickPlayOnQuestsModal(GPGChannel.OpenQuestsClick ev) {
			openAtNextCall = true;
		}

		public override string GetFeatureSlug ()
		{
			return "Quests";
		}

		public override NodeResources GetResourcePaths()
		{
			// The list row entry is pooled rather than required, because the modal shows one row
			// per quest.
			return new NodeResources(new List<ResourceOptions>() {
				new ResourceOptions(GetResourceSlug("modal", null), ResourceType.Required, 1),
				new ResourceOptions(GetResourceSlug("quest_list_item", null), ResourceType.Pooled, 3),
				new ResourceOptions(new FeatureSkinElementSlugs("TournamentsWNCDBalance", "TournamentsWNCD_Balance", null), ResourceType.Required, 1)
			});
		}
	}
}
