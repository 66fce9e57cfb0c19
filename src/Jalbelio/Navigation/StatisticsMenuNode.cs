/*
 * Navigation node for the statistics modal. It is always valid, attaches the StatisticsModal
 * resource with a callback, and declares that slug as a Required resource.
 */
using Jalbelio.Base;
using Jalbelio.MHResources;
using Jalbelio.Modals;
using System.Collections.Generic;

namespace Jalbelio.Navigation
{
    public class StatisticsMenuNode : Node
    {
        public StatisticsMenuNode() : base() { }

        /// <summary>
        /// Always true, so the statistics modal is never refused.
        /// </summary>
        public override bool IsValid(object args)
        {
            return true;
        }

        public override void Attach(MHScreen screen, object args)
        {
            AttachModalWithCallback(GetResourceSlug("StatisticsModal"), screen);
        }

        /// <summary>
        /// Empty, because Attach registers nothing to release.
        /// </summary>
        public override void Deattach(MHScreen screen, object args)
        {
        }

        public override string GetFeatureSlug()
        {
            return "StatisticsMenu";
        }

        public override NodeResources GetResourcePaths()
        {
            List<ResourceOptions> list = new List<ResourceOptions>();

            // This must be the same slug Attach uses, or the declared resource is not the modal
            // that opens.
            list.Add(new ResourceOptions(GetResourceSlug("StatisticsModal"), ResourceType.Required));
            
            return new NodeResources(list);
        }
    }
}
