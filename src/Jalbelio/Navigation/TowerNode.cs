/*
 * Opens the tower modal and keeps its background in step with the round being played. After the
 * modal is in the scene, and again after each non-losing end-game curtain animation, it asks the
 * event bus for the tower office and tournament manager and builds the background for the current
 * round. A losing result closes the screen instead. GetResourcePaths asks the office for layout
 * and decoration prefabs so they can be pooled, and Deattach drops every listener the node added.
 */
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Tower;
using Jalbelio.MHResources;
using System.Collections.Generic;
using UnityEngine;

namespace Jalbelio.Navigation
{
    public class TowerNode : Node
    {
        public TowerNode() : base() { }

        public override bool IsValid(object args)
        {
            return true;
        }

        public override void Attach(MHScreen screen, object args)
        {
            AttachModalWithCallback(GetResourceSlug("TowerModal"), screen);

            // The listener lives until Deattach removes it.
            EventBus.Instance.AddListener<TowerChannel.TowerCourtainEndGameAnimationFinished>(this, AtTheTowerAnimationFinished);
        }

        public override void Deattach(MHScreen screen, object args)
        {
            // Also removes the provider listeners that BuildBackground and GetResourcePaths added
            // under this node.
            EventBus.Instance.RemoveAllListeners(this);
        }

        public override string GetFeatureSlug()
        {
            return "TowerModal";
        }

        private void AtTournamentFinished(TournamentChannel.TournamentEnded e)
        {
        }

        // The Tower is the only one listening to this channel!
        private void AtTheTowerAnimationFinished(TowerChannel.TowerCourtainEndGameAnimationFinished e)
        {
            // A lose closes the screen; any other result rebuilds the background for the next
            // round.
            if (e.gameResult.IsAnyLose())
                eventBus.Publish(new NavigationChannel.Close(screen));
            else
                BuildBackground();
        }

        protected override void AfterAttachOnScene(Jalbelio.Modals.Modal model, Jalbelio.Modals.ModalViewModel modalView)
        {
            // Builds the first background as soon as the modal view exists in the scene.
            BuildBackground();
        }

        /// <summary>
        /// The background pieces for the floor being played, in the modal's Background.
        /// </summary>
        private void BuildBackground()
        {
            TowerManagerOffice office = null;
            TowerTournamentManager tm = null;
            // office and tm are set only inside these callbacks, and the last line reads both, so
            // each provider must deliver during AddListener.
            EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<TowerManagerOffice>>(this, ev => office = ev.instance);
            // The as-cast yields null when the manager is not a TowerTournamentManager.
            EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<AlraVex.BaseTournamentManager>>(this, ev => tm = ev.instance as TowerTournamentManager);
            // Pieces go under the child named Background of the modal view, for the tower model's
            // current round number.
            office.BuildBackground(modalView.transform.Find("Background"), tm.modelAsTower.GetRoundNumber());
        }

        /// <summary>
        /// Return the resources to create the pool of objects for current gameplay.
        /// </summary>
        /// <returns></returns>
        public override NodeResources GetResourcePaths()
        {
            List<ResourceOptions> list = new List<ResourceOptions>();
            TowerManagerOffice towerManagerRef = null;

            EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<TowerManagerOffice>>(this, (ev) =>
            {
                towerManagerRef = ev.instance;
            });

            // If the provider has not delivered by the time AddListener returns, an empty resource
            // list is returned.
            if (towerManagerRef == null)
            {
                Debug.LogError("Cannot preload tower background assets, the game will be slow first rounds.");
                return new NodeResources(list); // empty list of resources
            }

            // Pieces of background always persist on RAM
            List<GameObject> towerLayouts = towerManagerRef.GetTowerDataFromBuild<GameObject>("TowerLayouts");
            foreach (GameObject prefab in towerLayouts)
            {
                // Each layout prefab is requested as a Pooled resource.
                list.Add(new ResourceOptions(new FeatureSkinElementSlugs(prefab), ResourceType.Pooled));
            }
            // Giving resources for decorations... the decoration pieces are recycled

            List<TowerCollectionKeeper> directory = towerManagerRef.GetTowerDataFromBuild<TowerCollectionKeeper>("TowerItemCollections");
            foreach (TowerCollectionKeeper keeper in directory)
            {
                // Walks every slot of every keeper and pools each prefab listed for that slot.
                foreach (Container c in keeper.cachePrefabBySlot.Keys)
                {
                    foreach (GameObject ob in keeper.cachePrefabBySlot[c])
                    {
                        list.Add(new ResourceOptions(new FeatureSkinElementSlugs(ob), ResourceType.Pooled));
                    }
                }
            }

            return new NodeResources(list);
        }
    }
}
