using System;
using System.Collections.Generic;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Modals;

namespace CrossPromo
{
    /// <summary>
    /// A cross-promo interstitial modal. When attached it takes the banners that can show for its
    /// slot's type and zone, with each one's version for the screen's orientation, and builds them
    /// in the slot from pooled pieces. Close, the close
    /// touch and the back key finish the modal; as it goes, XPromoClosed is published for each
    /// banner. Views and closes are logged as XPromoChannel.LogEvent.
    /// </summary>
    public class XPromoInterstitialModal : MHBehaviour, IModalEventListener
    {
        public List<Banner> banners = new List<Banner>();
        public List<MHBannerVersion> versions = new List<MHBannerVersion>();

        MHxPromo.PlacementZone placementZone;
        ModalViewModel modalViewModel;

        /// <summary>
        /// Closes as the close touch does, through the interface, so that a subclass's own
        /// AtModalClickClose runs too.
        /// </summary>
        public void Close()
        {
            ((IModalEventListener)this).AtModalClickClose(null);
        }

        public void AtModalAttach(ModalChannel.AtModalAttach e)
        {
            modalViewModel = e.modalViewModel;

            XPromoSlot slot = GetComponentInChildren<XPromoSlot>();
            placementZone = (MHxPromo.PlacementZone)Enum.Parse(typeof(MHxPromo.PlacementZone), slot.placementZoneString);
            BannerManager bannerManager = MHCrossPromo.GetInstance().bannerManager;
            banners = bannerManager.GetValidBanners(MHxPromo.Type.Parse(slot.typeString), placementZone);
            versions = banners.ConvertAll(b => b.GetVersion(bannerManager.GetOrientation()));
            for (int i = 0; i < banners.Count; i++)
            {
                bannerManager.AttachPieces(banners[i], versions[i], slot.transform);
            }
            Log(banners.Count + " banners of type " + slot.typeString + " for " + placementZone);
        }

        public void AtModalShow(ModalChannel.AtModalShow e)
        {
            PublishLogEvents(EventType.VIEW);
        }

        public void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e)
        {
        }

        public void AtModalClickClose(ModalChannel.AtModalTouchClose e)
        {
            Log("close");
            modalViewModel.Finish();
        }

        public void AtModalHide(ModalChannel.AtModalHide e)
        {
        }

        public void AtModalDetach(ModalChannel.AtModalDetach e)
        {
            PublishLogEvents(EventType.CLOSE);
            for (int i = 0; i < banners.Count; i++)
            {
                EventBus.Instance.Publish<XPromoChannel.XPromoClosed>(new XPromoChannel.XPromoClosed(banners[i], versions[i]));
            }
        }

        public void AtModalEnter(ModalChannel.AtModalEnter e)
        {
        }

        public void AtModalExit(ModalChannel.AtModalExit e)
        {
        }

        public void AtModalInAnimationFinished(ModalChannel.AtModalInAnimationFinished e)
        {
        }

        public void AtModalOutAnimationFinished(ModalChannel.AtModalOutAnimationFinished e)
        {
        }

        void PublishLogEvents(EventType eventType)
        {
            for (int i = 0; i < banners.Count; i++)
            {
                EventBus.Instance.Publish<XPromoChannel.LogEvent>(new XPromoChannel.LogEvent()
                {
                    placementZone = placementZone,
                    eventType = eventType,
                    banner = banners[i].name,
                    version = versions[i].name,
                    isSale = banners[i].type == MHxPromo.Type.MOBILE_SALE,
                    isMissOut = versions[i].isMissOut
                });
            }
        }
    }
}
