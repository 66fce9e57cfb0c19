using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Jalbelio.Base;
using Jalbelio.Currencies;
using Jalbelio.Events;

/// <summary>
/// The balances a modal shows, one holder child per currency, named after its CurrencyName, whose
/// Text shows that balance. A pack of a shown currency received on the modal flies to its holder,
/// and CurrencyAnimationFinished follows when it lands.
/// </summary>
public class BalanceHolder : MHBehaviour
{
	public float flyTime = 0.5f;

	/// <summary>
	/// Shows the balances of the currencies given (every holder when null) and hides the other
	/// holders. The listeners are kept under owner, so the owner's RemoveAllListeners drops them.
	/// Packs fly across modal when animate is set; else they land at once.
	/// </summary>
	public void AddComponentsInHolders(GameObject modal, CurrencyName[] currencies, bool animate, MHBehaviour owner)
	{
		foreach (Transform holder in transform)
		{
			CurrencyName currency;
			bool shown = Enum.TryParse(holder.name, out currency) && (currencies == null || Array.IndexOf(currencies, currency) >= 0);
			holder.gameObject.SetActive(shown);
			if (!shown)
			{
				continue;
			}
			switch (currency)
			{
			case CurrencyName.Coins: Hold<Currency.Coins>(holder, modal, animate, owner); break;
			case CurrencyName.Magic: Hold<Currency.Magic>(holder, modal, animate, owner); break;
			case CurrencyName.Diamonds: Hold<Currency.Diamonds>(holder, modal, animate, owner); break;
			case CurrencyName.PiggyBank: Hold<Currency.PiggyBank>(holder, modal, animate, owner); break;
			case CurrencyName.TournamentWithoutCooldown: Hold<Currency.TournamentWithoutCooldown>(holder, modal, animate, owner); break;
			}
		}
	}

	private void Hold<T>(Transform holder, GameObject modal, bool animate, MHBehaviour owner) where T : Currency
	{
		Text amount = holder.GetComponentInChildren<Text>();
		EventBus.Instance.Publish(new CurrenciesChannel.GetAvailableCurrency<T>(quantity => amount.text = quantity.ToString()));
		EventBus.Instance.AddListener<CurrenciesChannel.CurrencyQuantityHasBeenUpdated<T>>(owner, e => amount.text = e.newValue.ToString());
		EventBus.Instance.AddListener<ShopChannel.CurrencyPackReceived<T>>(owner, e =>
		{
			if (animate && gameObject.activeInHierarchy)
			{
				StartCoroutine(Fly<T>(modal, e.position, holder));
			}
			else
			{
				EventBus.Instance.Publish(new ShopChannel.CurrencyAnimationFinished<T>());
			}
		});
	}

	private IEnumerator Fly<T>(GameObject modal, Vector3 from, Transform holder) where T : Currency
	{
		GameObject pack = new GameObject("Pack" + typeof(T).Name);
		pack.transform.SetParent(modal.transform);
		for (float t = 0f; t < flyTime; t += Time.deltaTime)
		{
			pack.transform.position = Vector3.Lerp(from, holder.position, t / flyTime);
			yield return null;
		}
		Destroy(pack);
		EventBus.Instance.Publish(new ShopChannel.CurrencyAnimationFinished<T>());
	}
}
