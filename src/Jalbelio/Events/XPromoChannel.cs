/*
 * Event types for cross-promotion on the event bus; subscribers select an event by its nested
 * class. Most derive from XPromoChannel, but LogEvent and XpromoInstallFromOtherSource derive from
 * TrackingChannel. Some carry public fields filled by the publisher; others expose read-only
 * properties set through their constructor.
 */
using System;
using CrossPromo.Api;
using CrossPromo;

namespace Jalbelio.Events
{
    public class XPromoChannel : GameEvent {

        /// <summary>
        /// Click callback carried by AtSuccess.
        /// </summary>
        public delegate void ClickedCallback();

        public string channelName = "XPromoChannel";

		public class OnSuccess : XPromoChannel {
			public Result response;
		}

		public class OnFail : XPromoChannel {
			public Result response;	
		}

		public class AtSuccess : XPromoChannel {
            public MHBannerVersion bannerVersion;
            public MHBanner banner;
            public ClickedCallback clickCallback;
		}

		public class AtFailed : XPromoChannel {
		}

		public class XPromoOpened : XPromoChannel {
		}

		/// <summary>
		/// Published when a banner closes. XpromoModalPooledResource compares its banner by
		/// reference to decide whether to return itself to the pool.
		/// </summary>
		public class XPromoClosed : XPromoChannel {
            public Banner banner;
		    public MHBannerVersion version;

            public XPromoClosed(Banner banner, MHBannerVersion version) : base()
            {
                this.banner = banner;
                this.version = version;
            }
		}

		/// <summary>
		/// Carries a parameter name and a value of any type.
		/// </summary>
		public class UpdateParam : XPromoChannel {
            public MHxPromo.Param name;
			public object value;

            public UpdateParam(MHxPromo.Param name, object value) : base() {
				this.name = name;
				this.value = value;
			}
		}

		/// <summary>
		/// A tracking event, not an XPromoChannel event. Its ToString shows only the placement zone
		/// and event type, such as "LogEvent" followed by zone:type.
		/// </summary>
		public class LogEvent : TrackingChannel {

			public CrossPromo.MHxPromo.PlacementZone placementZone;
			public CrossPromo.EventType eventType;
			public String target;
			public String banner;
			public String version;
			public String zone;
			public String source;
			public bool isSale;
			public bool isMissOut;
            public ZoneTextPressed zoneTextPressed;

            public override string ToString()
            {
                return "LogEvent " + placementZone +":"+eventType;
            }

            /// <summary>
            /// Turns spaces into underscores and lowercases the result; "More Games" becomes
            /// "more_games".
            /// </summary>
            public static string FormatString(string value)
            {
                return value.Replace(" ", "_").ToLower();
            }

		}

        public class AdsFailed : XPromoChannel
        {
			public CrossPromo.MHxPromo.PlacementZone placementZone { get; private set; }

            public AdsFailed(CrossPromo.MHxPromo.PlacementZone placementZone)
            {
				this.placementZone = placementZone;
            }
		}

		public class AdsView : XPromoChannel
        {
            public CrossPromo.MHxPromo.PlacementZone placementZone { get; private set; }

            public AdsView(CrossPromo.MHxPromo.PlacementZone placementZone)
            {
				this.placementZone = placementZone;
            }
		}

        /// <summary>
        /// Published by SaleInterstitialModal once package status has arrived, carrying the sale
        /// shop model.
        /// </summary>
        public class XPromoSaleOpened : XPromoChannel
        {
            public ShopModel shopModel { get; private set; }

            public XPromoSaleOpened(ShopModel shopModel)
            {
                this.shopModel = shopModel;
            }
        }

		/// <summary>
		/// Tracking event whose fields are all plain strings, set only through the constructor.
		/// </summary>
		public class XpromoInstallFromOtherSource : TrackingChannel
        {
			public string placementZone { get; private set; }
			public string source { get; private set; }
			public string target { get; private set; }
			public string banner { get; private set; }
			public string version { get; private set; }
			public string zone { get; private set; }

            public XpromoInstallFromOtherSource(String placementZone, String source, String target, String banner, String version, String zone)
            {
				this.placementZone = placementZone;
				this.source = source;
				this.target = target;
				this.banner = banner;
				this.version = version;
				this.zone = zone;
			}
		}
    }
}
