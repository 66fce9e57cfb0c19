using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Put on a banner piece: a tap on it is a click on its zone, and a zone that closes the modal
/// closes the cross-promo modal it sits in.
/// </summary>
public class XPromoClickHandler : MonoBehaviour, IPointerClickHandler
{
    public MHBannerVersionZone zone;

    public void OnPointerClick(PointerEventData eventData)
    {
        XpromoClicked();
    }

    protected virtual void XpromoClicked()
    {
        if (zone != null && zone.closeModal)
        {
            CrossPromo.XPromoInterstitialModal modal = GetComponentInParent<CrossPromo.XPromoInterstitialModal>();
            if (modal != null)
            {
                modal.Close();
            }
        }
    }
}
