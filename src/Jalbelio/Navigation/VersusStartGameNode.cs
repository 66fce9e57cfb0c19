/*
 * Navigation node for the pre-game ribbon screen; it is always valid and attaches
 * "VersusStartGameModal" as a modal.
 */
using Jalbelio.MHResources;
using System.Collections.Generic;

namespace Jalbelio.Navigation
{
    public class VersusStartGameNode : Node
    {
        public VersusStartGameNode()
            : base()
        {

        }

        public override bool IsValid(object args)
        {
            return true;
        }

        public override void Attach(MHScreen screen, object args)
        {
            // Both flags are set before the modal is attached, so this node skips the enter and
            // exit transitions.
            ignoreEnterTransition = true;
            ignoreExitTransition = true;
            AttachModalWithCallback(GetResourceSlug("VersusStartGameModal"), screen);
        }

        public override void Deattach(MHScreen screen, object args)
        {
           
        }

        /// <summary>
        /// Declares two required resources: the modal, and "VersusStartGamePlayerRibbon".
        /// VersusStartGameRibbonVM attaches that ribbon twice, once into the bottom slot and once
        /// into the top slot.
        /// </summary>
        public override NodeResources GetResourcePaths()
        {
            return new NodeResources
            (
                new List<ResourceOptions>()
                {
                    new ResourceOptions
                    (
                        GetResourceSlug("VersusStartGameModal"),
                        ResourceType.Required,
                        1
                    ),
                    new ResourceOptions
                    (
                        GetResourceSlug("VersusStartGamePlayerRibbon"),
                        ResourceType.Required,
                        1
                    ),
                }
            );
        }

        /// <summary>
        /// "StartGameModal" is the feature slug that VersusStartGameRibbonVM names when it attaches
        /// its player ribbons.
        /// </summary>
        public override string GetFeatureSlug()
        {
            return "StartGameModal";
        }
    }
}
