/*
 * Decides whether the rate-us modal may open, and shows it without enter or exit transitions.
 */
using Jalbelio.Modals;
using Jalbelio.Events;
using Jalbelio.MHResources;
using UnityEngine;
using Jalbelio.Base;

namespace Jalbelio.Navigation
{
    public class RateUsNode : Node
    {
        public override bool IsValid(object args)
        {
			// A bool passed as args overrides every other check. Otherwise the node is valid only
			// when RateUsScreenMHModule exists, is enabled, and RateHelper reports that the modal
			// was not shown before.
			if (args is bool) {
				return (bool)args;
			}
			
            RateUsScreenMHModule rateUsModule = MHModel.GetMHModule<RateUsScreenMHModule>();
            
            if (rateUsModule == null || !rateUsModule.enabled.AsBool)
            {
                return false;
            }

           return !RateHelper.WasRateModalShown();  
        }

        override public void Attach(MHScreen screen, object args)
        {
			ignoreEnterTransition = true;

			ignoreExitTransition = true;
			AttachModalWithCallback(GetResourceSlug("RateUs"), screen);
        }

        override public void Deattach(MHScreen screen, object args)
        {
        }

        public override string GetFeatureSlug()
        {
            return "RateUsModal";
        }
    }
}
