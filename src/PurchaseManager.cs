/*
 * Handles in-app purchase requests from the EventBus. Packages that are free or not sold through
 * the store skip the store: a rewarded ad package plays its ad, and any other package is consumed
 * a frame later. Store packages go through IAPLayer.DoPurchase with two callbacks, one that
 * consumes and one that publishes PurchaseEnd. Package status queries are answered at once once
 * packages have loaded; otherwise they are queued per sender until InitReady runs them.
 */
using System.Collections;
using Jalbelio.Base;
using DRADAFEN;
using System.Collections.Generic;
using Jalbelio.Events;

public class PurchaseManager : MHModel
{
    public PurchaseManager()
    {
        EventBus.Instance.AddListener<IAPChannel.PurchaseStart>(this, AtPurchaseStart);
        EventBus.Instance.AddListener<IAPChannel.PackagesStatus>(this, AtPackagesStatus);

        // PackagesReady is published before the queued status callbacks run, so listeners of that
        // event act first.
        EventBus.Instance.AddListener<IAPChannel.InitReady>(this, (e) => {
            EventBus.Instance.Publish(new IAPChannel.PackagesReady(SoomlaCurrencyAssets.Instance));
            AtPackagesReady();
        });

    }

    protected void AtPackagesReady()
    {
        // Every queued callback runs once, and the queue is then cleared, so a later InitReady
        // does not repeat them.
        foreach (IAPChannel.PackagesStatus.ReadyCallback callback in _delegates.Values)
        {
            callback();
        }

        _delegates.Clear();
    }


    /// <summary>
    /// Keyed by sender, so a second request from the same object before loading replaces its first
    /// callback, and each sender gets at most one call.
    /// </summary>
    private readonly Dictionary<UnityEngine.Object, IAPChannel.PackagesStatus.ReadyCallback> _delegates = new Dictionary<UnityEngine.Object, IAPChannel.PackagesStatus.ReadyCallback>();

    protected void AtPackagesStatus(IAPChannel.PackagesStatus e)
    {
        if(DRADAFEN.IAPLayer.Instance.GetState() == DRADAFEN.IAPLayer.IAPState.packagesLoaded)
        {
            e.callback();
        }else
        {
            _delegates[e.sender] = e.callback;
        }
        
    }


    protected void AtPurchaseStart(IAPChannel.PurchaseStart e)
    {
        if(!e.package.IsStorePackage() || e.package.IsFree())
        {
            if(e.package is DRADAFEN.IRewardedAdPackage)
            {
                DRADAFEN.IRewardedAdPackage rwAdPackage = (DRADAFEN.IRewardedAdPackage)e.package;
                rwAdPackage.WatchAd();
            }
            else
            {
                MHModel.mono.StartCoroutine( PurchaseEndWithDelayForFreePackages(e.package));
            }

            return;
        }



        // Only a successful validated purchase updates the player status, but PurchaseEnd is
        // published for every result, failures included.
        IAPLayer.PurchaseFinishedAndValidatedCallback funcPurchaseFinishedAndValidatedCallback = delegate(PurchaseResult result, PurchaseResponse response)
        {

            if(result == PurchaseResult.success)
            {
                e.package.CheckAndUpdatePlayerStatus(result);
            }

            EventBus.Instance.Publish(new IAPChannel.PurchaseEnd(e.package, result, response));
        };

        // Any result other than failed or canceled consumes the package, regardless of validation.
        IAPLayer.PurchaseFinishedCallback funcPurchaseFinishedCallback = delegate(PurchaseResult result, PurchaseResponse response)
        {

            if(result != PurchaseResult.failed && result != PurchaseResult.canceled)
            {
                e.package.Consume(result);
            }
        };


        IAPLayer.Instance.DoPurchase(e.package.GetSku(), funcPurchaseFinishedAndValidatedCallback, funcPurchaseFinishedCallback);
    }

    /// <summary>
    /// Waits one frame, consumes with skippedFlow and then publishes PurchaseEnd with a null
    /// response, so listeners receive the same event as in the store flow.
    /// </summary>
    IEnumerator PurchaseEndWithDelayForFreePackages(CurrencyPackage package)
    {
        yield return true;

        package.Consume(PurchaseResult.skippedFlow);


        EventBus.Instance.Publish(new IAPChannel.PurchaseEnd(package, PurchaseResult.skippedFlow, null));
    }
}
