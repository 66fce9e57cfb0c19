/*
 * Finds the interstitial modal on the same object at Start and forwards Close to it. Calling Close
 * before Start, or on an object with no modal, does nothing.
 */
using Jalbelio.Base;

namespace CrossPromo
{
    public class XPromoInterstitialViewModel : MHBehaviour
    {
        XPromoInterstitialModal xPromoModal;

        void Start()
        {
            xPromoModal = GetComponent<XPromoInterstitialModal>();
        }

        public void Close()
        {
            if (xPromoModal != null)
            {
                xPromoModal.Close();
            }
        }
    }
}
