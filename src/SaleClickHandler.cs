/*
 * Extends the cross-promo click so that a click inside a sale interstitial modal buys its package.
 */
using UnityEngine;


public class SaleClickHandler : XPromoClickHandler
{
	protected override void XpromoClicked()
	{
		base.XpromoClicked();

		CrossPromo.SaleInterstitialModal _parModal = this.GetComponentInParent<CrossPromo.SaleInterstitialModal>();
		if (_parModal != null)
		{
			// A null zone counts as not closing, so the purchase still happens.
			if (this.zone == null || (this.zone != null && !this.zone.closeModal))
			{
				// Do not close modal
				_parModal.BuyPackage();
			}
		}
	}
}
