/*
 * Navigation node that shows the tournament tree as a modal built from the TournamentTreePrefab
 * resource. The transition flag is only stored and reported through HasTransition; Attach does not
 * read it.
 */
using System.Collections.Generic;
using UnityEngine;
using Jalbelio.Navigation;
using Jalbelio.MHResources;

namespace Jalbelio.Navigation
{
    public class TournamentTreeNode : Node
    {
        bool isWithTransition;

        public TournamentTreeNode()
        {
            isWithTransition = false;
        }

        public TournamentTreeNode(bool withTransition)
        {
            isWithTransition = withTransition;
        }

        public override bool IsValid(object args)
        {
            return true;
        }

        public override void Attach(MHScreen screen, object args)
        {
            // Set before attaching so the modal opens without the node's enter transition.
            ignoreEnterTransition = true;
            AttachModalWithCallback(GetResourceSlug("TournamentTreePrefab"), screen);
        }

        public override void Deattach(MHScreen screen, object args)
        {
        }

        public bool HasTransition()
        {
            return isWithTransition;
        }

        public override NodeResources GetResourcePaths()
        {
            var paths = new List<ResourceOptions>();
            // Both the tree prefab and the TopRibbon Ribbon skin element are required resources,
            // one of each.
            paths.Add(new ResourceOptions(GetResourceSlug("TournamentTreePrefab"), ResourceType.Required, 1));
            paths.Add(new ResourceOptions(new FeatureSkinElementSlugs("TopRibbon", "Ribbon"), ResourceType.Required, 1));

            return new NodeResources(paths);
        }

        public override string GetFeatureSlug()
        {
            // Same feature slug that TournamentStartScreenNode returns.
            return "TreeModal";
        }
    }
}
