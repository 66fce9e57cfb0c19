/*
 * Navigation node for the score rules modal. It is always valid, attaches the ScoreRulesModal
 * resource with a callback, and declares that same slug as a Required resource.
 */
using Jalbelio.Base;
using Jalbelio.MHResources;
using Jalbelio.Modals;
using System.Collections.Generic;

namespace Jalbelio.Navigation
{
    public class ScoreRulesMenuNode : Node
    {
        public ScoreRulesMenuNode() : base() { } 

        /// <summary>
        /// Always true, so this node never blocks navigation to it.
        /// </summary>
        public override bool IsValid(object args)
        {
            return true;
        }

        public override void Attach(MHScreen screen, object args)
        {
            AttachModalWithCallback(GetResourceSlug("ScoreRulesModal"), screen);
        }

        /// <summary>
        /// Nothing to undo, because Attach registers no listeners here.
        /// </summary>
        public override void Deattach(MHScreen screen, object args)
        {
        }

        public override string GetFeatureSlug()
        {
            return "ScoreRulesMenu";
        }

        public override NodeResources GetResourcePaths()
        {
            List<ResourceOptions> list = new List<ResourceOptions>();

            // The slug must match the one used in Attach, or the attached modal is not among the
            // declared resources.
            list.Add(new ResourceOptions(GetResourceSlug("ScoreRulesModal"), ResourceType.Required));

            return new NodeResources(list);
        }
    }
}
