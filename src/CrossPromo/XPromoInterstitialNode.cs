/*
 * A navigation node that decides whether a cross-promo interstitial may open, and builds its
 * modal. IsValid stores the args and chosen type, then checks three things: cross-promo is
 * enabled, the banner manager is initialized, and valid slots exist. For flow-driven placements it
 * adds one-shot rules through the isStartApp and isFirstRound flags, which persist across calls on
 * the same node instance, and picks a random type when none was given. CustomModalSetup relies on
 * the type and args that IsValid stored: it labels the modal and slot and adds either the sale
 * modal or the generic interstitial modal. GetResourcePaths lists the pooled prefabs it needs.
 */
using Jalbelio.MHResources;
using Jalbelio.Navigation;
using System.Collections.Generic;
using UnityEngine;

namespace CrossPromo
{
    public class XPromoInterstitialNode : Node
    {

        XPromoArgs xpromoArgs;
        private MHxPromo.Type type;
        /// <summary>
        /// One-shot flags shared by the flow placements. The first matching flow call turns them
        /// false whether or not it was valid.
        /// </summary>
        private bool isStartApp = true;
        private bool isFirstRound = true;

        public XPromoInterstitialNode()
        {
            // Interstitials open and close without enter or exit transitions.
            ignoreEnterTransition = true;
            ignoreExitTransition = true;
        }

        public override bool IsValid(object args)
        {
            // args must be an XPromoArgs; the stored args and type are reused later by
            // CustomModalSetup.
            xpromoArgs = (XPromoArgs)args;
            type = xpromoArgs.type; 

            var xPromoEnabled = MHCrossPromo.isEnabled;
            var bannerManagerInitialized = MHCrossPromo.GetInstance().bannerManager.initialized;
            
            // A null type means any interstitial type for the zone; otherwise only banners of that
            // type are checked.
            var isGenericInterstitial = type == null;

            var hasValidSlots = isGenericInterstitial ? MHCrossPromo.GetInstance().HasAnyValidInterstitials(xpromoArgs.placementZone) : MHCrossPromo.GetInstance().HasValidBanners(type, xpromoArgs.placementZone);

            bool isValid = xPromoEnabled && bannerManagerInitialized &&
                hasValidSlots;
            
            // Only the first failing reason is logged, checked in the order enabled, initialized,
            // slots.
            if (!isValid)
            {
                if (!xPromoEnabled)
                {
                    this.Log("xpromo failed because xpromo is disabled");
                }
                else if (!bannerManagerInitialized)
                {
                    this.Log("xpromo failed because banner manager not initialized yet");
                }
                else if (!hasValidSlots)
                {
                    this.Log("xpromo failed because has no valid interstitials for " + xpromoArgs.placementZone);
                }
            }
            

            // flow interstitials
            // some interstitials are configured on the level define to appear on certain cases on the board launch flow
            // we wanna prioritize those interstitials in that board launch flow, so they are valid only when that flow occurs 
            if (xpromoArgs.fromFlow)
            {
                // BEFORE_NAGGING and START_APP share isStartApp, so only the first of them in a
                // node's lifetime can be valid. For example, a second START_APP call returns false
                // even when slots exist.
                if (xpromoArgs.placementZone == MHxPromo.PlacementZone.INTERSTITIAL_BEFORE_NAGGING)
                {
                    // only when first board launch
                    isValid = isValid && isStartApp;
                    isStartApp = false;
                }

                // START APP FLOW
                if (xpromoArgs.placementZone == MHxPromo.PlacementZone.INTERSTITIAL_START_APP)
                {
                    // only when first board launch -> start app
                    isValid = isValid && isStartApp;
                    isStartApp = false;

                }

                // ROUND START FLOW
                if (xpromoArgs.placementZone == MHxPromo.PlacementZone.INTERSTITIAL_BEFORE_ROUND_SP)
                {
                    // only when first board launch + not first round (first round would be start app)
                    isValid = isValid && !isFirstRound;
                    isFirstRound = false;
                }

                if (isValid)
                {
                    // A type is picked at random only when the args gave none. An EMPTY_SLOT
                    // result, picked or given, rejects the node.
                    if (xpromoArgs.type == null)
                    {
                        // choose random
                        type = MHCrossPromo.GetInstance().GetRandomInterstitialTypeForPlacement(xpromoArgs.placementZone);
                    }
                    if (type == MHxPromo.Type.EMPTY_SLOT)
                    {
                        this.Log("xpromo closing Interstitial because type is " + type);
                        return false;
                    }

                }
                
                this.Log("valid:" + isValid + " with XPromoArgs " + xpromoArgs + " chosen type = " + type);
                return isValid;
            }
            else
            {
                // From flow PZ always have a cue.
                if (type == MHxPromo.Type.EMPTY_SLOT)
                {
                    Debug.LogError("Trying to open an empty Interstitial slot when not coming from flow! Closing node!");
                    return false;
                }
            }

            // Outside a flow, the enabled, initialization and slot results above decide.
            return isValid;
        }

        public override void Attach(MHScreen screen, object args)
        {
            // The modal comes from the XPromoInterstitialPrefab resource; args are not used here.
            AttachModalWithCallback(GetResourceSlug("XPromoInterstitialPrefab"), screen);
        }

        public override void Deattach(MHScreen screen, object args)
        {
        }

        protected override void CustomModalSetup(GameObject go)
        {
            var insertable = go.GetComponent<Jalbelio.Modals.ModalInsertable>();
            insertable.labels = new string[] {XPromoUtils.GetDefaultLabel(type, xpromoArgs.placementZone) };

            var slot = go.transform.GetComponentInChildren<XPromoSlot>();
            if (slot == null)
            {
                slot = go.AddComponent<XPromoSlot>();
            }
            // The slot's type and zone strings are set before its label is computed from the slot,
            // so this order matters.
            slot.typeString = type.ToString();
            slot.placementZoneString = xpromoArgs.placementZone.ToString();
            // set the right label according to the placementzone and type of the node
            slot.labels = new string[] { XPromoUtils.GetDefaultLabel(slot) };

            if (xpromoArgs != null)
            {
                // MOBILE_SALE gets the sale modal; every other type gets the generic interstitial
                // modal with logging enabled.
                if (type == MHxPromo.Type.MOBILE_SALE)
                {
                    go.AddComponent<SaleInterstitialModal>();
                }
                else
                {
                    go.AddComponent<XPromoInterstitialModal>();
                    go.GetComponent<XPromoInterstitialModal>().enabledLogging = true;
                }
            }
            else
            {
                this.Log("xpromoArgs is null at xpromo node ");
            }
        }

        public override NodeResources GetResourcePaths()
        {

            // Pool counts per prefab range from 1 to 20; banner zones (20) and texts (10) get the
            // most.
            return new NodeResources(

                new List<ResourceOptions>()
                {
                    new ResourceOptions(GetResourceSlug("XPromoBannerBackground"), ResourceType.Pooled, 3),
                    new ResourceOptions(GetResourceSlug("XPromoBannerButton"), ResourceType.Pooled, 3),
                    new ResourceOptions(GetResourceSlug("XPromoBannerColor", "Common"), ResourceType.Pooled, 3),
                    new ResourceOptions(GetResourceSlug("XPromoBannerGroup", "Common"), ResourceType.Pooled, 3),
                    new ResourceOptions(GetResourceSlug("XPromoBannerText"), ResourceType.Pooled, 10),
                    new ResourceOptions(GetResourceSlug("XPromoBannerZone", "Common"), ResourceType.Pooled, 20),
                    new ResourceOptions(GetResourceSlug("XPromoFloatingBannerBackground", "Common"), ResourceType.Pooled, 2),
                    new ResourceOptions(GetResourceSlug("XPromoInterstitialBackground", "Common"), ResourceType.Pooled, 2),
                    new ResourceOptions(GetResourceSlug("XPromoBannerCloseButton"), ResourceType.Pooled, 3),
                    new ResourceOptions(new FeatureSkinElementSlugs("TopRibbon", "Ribbon"), ResourceType.Pooled, 1),
                }
            );
        }

        public override string GetFeatureSlug()
        {
            return "XpromoModalsAndBanners";
        }

    }
}
