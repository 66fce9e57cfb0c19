/*
 * Navigation node for the settings modal. It is always valid, attaches the SettingsModal resource
 * with a callback, and lists that same slug as its one Required resource.
 */
using Jalbelio.Base;
using Jalbelio.MHResources;
using Jalbelio.Modals;
using System.Collections.Generic;

namespace Jalbelio.Navigation
{
    public class SettingsMenuNode : Node
    {
        public SettingsMenuNode() : base() { }

        /// <summary>
        /// Always true, so settings can always be opened.
        /// </summary>
        public override bool IsValid(object args)
        {
            return true;
        }

        public override void Attach(MHScreen screen, object args)
        {
            AttachModalWithCallback(GetResourceSlug("SettingsModal"), screen);
        }

        /// <summary>
        /// Empty, because Attach adds no listeners that need removing.
        /// </summary>
        public override void Deattach(MHScreen screen, object args)
        {
        }

        public override string GetFeatureSlug()
        {
            return "SettingsMenu";
        }

        public override NodeResources GetResourcePaths()
        {
            List<ResourceOptions> list = new List<ResourceOptions>();

            // Keep this slug equal to the one in Attach so the declared resource is the modal that
            // gets attached.
            list.Add(new ResourceOptions(GetResourceSlug("SettingsModal"), ResourceType.Required));

            return new NodeResources(list);
        }
    }
}
