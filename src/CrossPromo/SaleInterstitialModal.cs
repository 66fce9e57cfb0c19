/*
 * A cross-promo interstitial that sells one currency package. On show it listens for purchase
 * results and shows a loading state on the buy button. It then waits for the UserManager provider,
 * builds a sale ShopModel and takes its first package. Next it requests package status; the status
 * callback hides the loading state, fills price placeholders, publishes XPromoSaleOpened and only
 * then runs the base show. BuyPackage is throttled and blocked while loading or after a purchase
 * has started. Closing removes every listener and may chain an after-sale interstitial.
 */
using System;
using System.Collections.Generic;
using Jalbelio.Events;
using Jalbelio.Modals;
using UnityEngine;

namespace CrossPromo
{
    public class SaleInterstitialModal : XPromoInterstitialModal, IModalEventListener
    {
        ShopModel model;
        AlraVex.UserManager userManager;
        GameObject buyButton;
        DRADAFEN.CurrencyPackage salePackage;
        ThrottleCallback callback;
        /// <summary>
        /// Set and cleared within a single BuyPackage call.
        /// </summary>
        bool pointerDownCalled;
        /// <summary>
        /// True from AtModalShow until the package-status callback runs; BuyPackage is ignored
        /// meanwhile.
        /// </summary>
        bool stillLoading;
        /// <summary>
        /// Set when PurchaseStart is published and cleared again on a failed PurchaseEnd, so only
        /// one purchase is in flight at a time.
        /// </summary>
        bool hasBought;

        public void AtModalShow(ModalChannel.AtModalShow e)
        {
            EventBus.Instance.AddListener<DRADAFEN.IAPChannel.PurchaseEnd>(this, AtPurchaseEnd);


            ControlLoadingAnimOnBuyButton(true);

            EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<AlraVex.UserManager>>(this,
                   ev =>
                       {
                           this.userManager = ev.instance;
                           this.model = new ShopModel(DRADAFEN.ShopType.sale, DRADAFEN.OfferType.sale, this.userManager.UserPayingStatus, null, true);

                           if (this.model.GetNumberOfPackages() > 0)
                           {
                               // Only the first package is used. With zero packages salePackage
                               // stays null, so BuyPackage and UpdateTextComponents do nothing.
                               this.salePackage = this.model.GetPackages()[0];
                           }

                           // Text filling, XPromoSaleOpened and then the view's log event run in the
                           // status callback, so the shown price comes after the package status
                           // request and the view is logged under the sale's shop.
                           EventBus.Instance.Publish<DRADAFEN.IAPChannel.PackagesStatus>(new DRADAFEN.IAPChannel.PackagesStatus(this, () =>
                           {

                               ControlLoadingAnimOnBuyButton(false);
                               UpdateTextComponents();

                               EventBus.Instance.Publish<XPromoChannel.XPromoSaleOpened>(new XPromoChannel.XPromoSaleOpened(model));
                               base.AtModalShow(e);
                           }));

                       });
        }

        void ControlLoadingAnimOnBuyButton(bool show)
        {
            // The buy button is looked up once and cached: it is the first child SaleClickHandler
            // whose zone has type BUTTON.
            if (buyButton == null)
            {
                var handlers = GetComponentsInChildren<SaleClickHandler>();

                foreach (var handler in handlers)
                {
                    if (handler.zone != null && handler.zone.type == MHBannerVersionZone.Type.BUTTON)
                    {
                        buyButton = handler.gameObject;
                        break;
                    }
                }
            }

            if (buyButton != null)
            {
                // Expects a "Loading" child on the buy button; its label is hidden while loading
                // shows, and shown again afterwards.
                buyButton.transform.Find("Loading").gameObject.SetActive(show);
                buyButton.GetComponentInChildren<UnityEngine.UI.Text>().enabled = !show;
            }

            // The loading flag is updated even when no buy button was found.
            stillLoading = show;
        }

        void UpdateTextComponents()
        {
            if (salePackage != null)
            {
                // Each ##key## marker in any child Text is replaced. For example, "Get
                // ##package_quantity## for ##package_price##" becomes "Get 500 for" followed by
                // the display price. Texts without markers are left as they are, and markers
                // already replaced are gone, so repeat calls change nothing.
                var packageInfo = new Dictionary<string, string>() {
                    {"package_quantity",salePackage.GetProduct<DRADAFEN.MagicProduct>().GetQuantity().ToString()},
                    {"package_price",salePackage.displayPrice}
                };

                var texts = GetComponentsInChildren<UnityEngine.UI.Text>();

                foreach (var text in texts)
                {
                    string textStr = text.text;

                    foreach (var key in packageInfo.Keys)
                    {
                        textStr = textStr.Replace(@"##" + key + @"##", packageInfo[key]);
                    }

                    text.text = textStr;
                }
            }
        }

        public void AtModalClickClose(ModalChannel.AtModalTouchClose e)
        {
            base.AtModalClickClose(e);
            // Removes every global listener of this modal, PurchaseEnd included.
            EventBus.Instance.RemoveAllListeners(this);


            // The after-sale interstitial is chained only for a main sale that isn't a miss-out
            // version, when nothing was bought and a valid interstitial exists for that placement.
            if (banners[0].type == MHxPromo.Type.MOBILE_SALE && // if actual xpromoSale modal
                !versions[0].isMissOut &&  // only for the actual logic
                !hasBought &&
                MHCrossPromo.GetInstance().HasAnyValidInterstitials(MHxPromo.PlacementZone.INTERSTITIAL_AFTER_MAIN_SALE_CLOSED)
            )
            {
                MHCrossPromo.GetInstance().ShowAnyInterstitialType(MHxPromo.PlacementZone.INTERSTITIAL_AFTER_MAIN_SALE_CLOSED);
            }

        }

        public void BuyPackage()
        {
            if (salePackage == null || hasBought)
            {
                return;
            }

            pointerDownCalled = true;

            if (stillLoading)
                return;

            if (pointerDownCalled)
            {
                // The throttled purchase callback is created once, with a 1 second throttle time,
                // and reused after that.
                if (callback == null)
                {
                    callback = new ThrottleCallback(() =>
                        {
                            // hasBought is set before publishing, so the guard at the top rejects
                            // further taps until PurchaseEnd resets it.
                            hasBought = true;
                            EventBus.Instance.Publish<DRADAFEN.IAPChannel.PurchaseStart>(new DRADAFEN.IAPChannel.PurchaseStart(salePackage));
                        }, "BuyPackage");
                    callback.throttleTime = 1f;
                }

                callback.Trigger();
                pointerDownCalled = false;
            }
        }

        protected void AtPurchaseEnd(DRADAFEN.IAPChannel.PurchaseEnd e)
        {
            // A store package ending in success or notValid closes the modal, with a null event.
            // Any other result makes the package buyable again.
            if (e.package.IsStorePackage() && (e.result == DRADAFEN.PurchaseResult.success || e.result == DRADAFEN.PurchaseResult.notValid))
            {
                AtModalClickClose(null);
            }
            else
            {
                hasBought = false;
            }
        }
    }
}
