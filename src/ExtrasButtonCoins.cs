/*
 * Drives an extras button that opens the magic shop, and shows a ribbon with "DailyFree"
 * animations while daily free coins can be claimed. Start builds a throttled click callback that
 * publishes the shop open. It also gets the daily cooldown from the CoinManager provider,
 * subscribes to that cooldown's timer, and listens for FreeCoinsCooldown claims. A finished timer
 * turns the ribbon on, a claim re-reads CanBeClaimed, and OnDestroy removes both the bus listeners
 * and the timer listener.
 */
using System;
using Jalbelio.Coins;
using Jalbelio.Currencies.Rewards;
using Jalbelio.Events;
using Jalbelio.Navigation;
using Jalbelio.Timers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Jalbelio.Currencies;
using Jalbelio.Base;

public class ExtrasButtonCoins : MHBehaviour, IPointerClickHandler
{
	private ThrottleCallback callback;
	public GameObject freeConsRibbon;
	private FreeCoinsCooldown freeCoins;
	private static Action arc;

	private void Start()
	{
		base.Start();

		callback = new ThrottleCallback(()=>
		{	
			EventBus.Instance.Publish<NavigationChannel.Open>(new NavigationChannel.Open(new AlraVex.MHNavigationChannel.MagicShopMetaScreen()));
		}, "ExtrasButtonClick");
		callback.throttleTime = 1.0f;

		EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<CoinManager>>(this, (e) =>
		{
			freeCoins = e.instance.GetDailyCooldown();
			freeCoins.GetTimer().StatusChanged.AddListener(TimerStatusChanged);
		});

		EventBus.Instance.AddListener<CurrenciesChannel.RewardWasClaimed<FreeCoinsCooldown>>(this, AtDailyFreeClaimed);

        UpdateUI();
	}

    private void AtDailyFreeClaimed(CurrenciesChannel.RewardWasClaimed<FreeCoinsCooldown> e)
	{
        UpdateUI();
	}

	/// <summary>
	/// Only the Finished status changes the UI here, and it turns the ribbon on without asking
	/// CanBeClaimed; other statuses are ignored.
	/// </summary>
	private void TimerStatusChanged(SmarterCountdown.Status newStatus)
	{
		if(newStatus == SmarterCountdown.Status.Finished)
		{
			Switch(true);
		}
	}

	private void UpdateUI()
	{
        Switch(freeCoins.CanBeClaimed());
	}
	
	/// <summary>
	/// The ribbon's visibility and its "DailyFree" child animations are switched together, so both
	/// always follow the same flag.
	/// </summary>
	private void Switch(bool hasFreeCoins)
	{
		freeConsRibbon.SetActive(hasFreeCoins);

		if(hasFreeCoins)
		{
			AnimationHelper.StartAllAnimationsInChildren(this.gameObject, "DailyFree");
		}
		else
		{
			AnimationHelper.KillDOTweenAnimationsInChildren(this.gameObject, "DailyFree");
		}
	}
		
    /// <summary>
    /// The Button on this GameObject is read on every click; a non-interactable button drops the
    /// click before it reaches the throttled callback.
    /// </summary>
    public void OnPointerClick(PointerEventData e)
    {
        // Do nothing if the button is not interactable
        if(!GetComponent<Button>().interactable)
        {
            return;
        }
        callback.Trigger();
    }

	void OnDestroy()
	{
		EventBus.Instance.RemoveAllListeners(this);
		freeCoins.GetTimer().StatusChanged.RemoveListener(TimerStatusChanged);
	}
}
