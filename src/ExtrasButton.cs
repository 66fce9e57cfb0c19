/*
 * Shows a free-gift icon whenever the current shop has free packages, and opens the magic shop
 * screen when clicked. Start registers provider listeners for the shop and user managers, then
 * calls UpdateIcon at once and again every 5 seconds after a 1-second delay. UpdateIcon reads both
 * managers, so they must be set by those provider events first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Jalbelio.Base;
using Jalbelio.Navigation;
using Jalbelio.Events;

using DRADAFEN;
using AlraVex;
using static AlraVex.MHNavigationChannel;

/**
 * Button shows an icon indicating free daily gift
 */
public class ExtrasButton : MHBehaviour, IPointerClickHandler
{
	private GameObject freeIcon;
	private ThrottleCallback callback;
	private bool pointerDownCalled;

	private IShopManager shopManager;
	private UserManager userManager;

	public void Start()
	{
		base.Start();

		AddListeners();

		freeIcon = transform.Find("DailyFreeIcon").gameObject;

		UpdateIcon();
		// Unity finds the method by its name string, so renaming UpdateIcon silently stops the
		// polling.
		InvokeRepeating("UpdateIcon", 1f, 5f);
	}

	private void AddListeners()
	{
		EventBus.Instance.AddListener<Jalbelio.Events.StickyChannel.ProviderRequestAsync<IShopManager>>(this, (ev) =>
		{
			shopManager = ev.instance;
		});
		EventBus.Instance.AddListener<Jalbelio.Events.StickyChannel.ProviderRequestAsync<UserManager>>(this, (ev) =>
		{
			userManager = ev.instance;
		});
	}

	private void UpdateIcon()
	{
		ShopType shopType = shopManager.GetValidShopToOpen();
		ShopModel shopModel = new ShopModel(shopType, OfferType.none, userManager.UserPayingStatus);

		if (shopModel.GetFreePackages(true).Count > 0)
		{
			freeIcon.SetActive(true);
			AnimationHelper.StartAllAnimationsInChildren (gameObject, "DAILY_FREE_ANIMATION");
		}
		else
		{
			freeIcon.SetActive(false);
		}

		// A new ShopModel is built on every poll, so its listeners are released each time.
		shopModel.RemoveListeners();
		shopModel = null;
	}

	public void OnPointerClick(PointerEventData e)
	{
		pointerDownCalled = true;

		if (!gameObject.GetComponent<Button>().interactable)
		{
			return;
		}

		if (pointerDownCalled)
		{
			// The throttle is built once and reused, so its 1-second window spans repeated clicks.
			if (callback == null)
			{
				callback = new ThrottleCallback(() => EventBus.Instance.Publish(new Jalbelio.Navigation.NavigationChannel.Open(new MagicShopMetaScreen())), "ExtrasButtonClick");
				callback.throttleTime = 1.0f; //This disables the any race condition to open this screen
			}
			callback.Trigger();
			pointerDownCalled = false;
		}
	}

	private void OnDestroy()
	{
		EventBus.Instance.RemoveAllListeners(this);
	}
}
