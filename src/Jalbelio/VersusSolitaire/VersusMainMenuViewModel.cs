/*
 * Builds the versus main menu content. Start wires the local multiplayer button, listens for
 * top-modal changes, refills the cross-promo slot, attaches the magic balance and extras button
 * prefabs, and shows the play cost read from CoinsMHModule. Pressing play asks the coins currency
 * whether playCost is available. With enough coins it records MainMenu as the tournament origin
 * and finishes the modal stored by AttachModal; otherwise it opens the magic shop. The balance
 * prefab is shown only while this menu's modal is on top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Jalbelio.Base;
using Jalbelio.Modals;
using Jalbelio.Navigation;
using Jalbelio.Events;
using Jalbelio.Currencies.Rewards;
using Jalbelio.Currencies;
using AlraVex;
using CrossPromo;
using Jalbelio.Coins;

namespace Jalbelio.VersusSolitaire
{
	public class VersusMainMenuViewModel : MHBehaviour
	{
		public Button playLocalMultiplayerButton;

		/// <summary>
		/// Set by VersusMainMenuModal through AttachModal; CloseMaineMenu and AtTopModalChanged
		/// both compare against or finish this view.
		/// </summary>
		protected ModalViewModel myModalView;
		protected int playCost;
		public Text playCostText;
		/// <summary>
		/// Filled by the AttachPrefab setup callback once the balance prefab exists, and null until
		/// then.
		/// </summary>
		protected GameObject balanceGO;

		public VersusMainMenuViewModel () : base()
		{
		}

		private void Start()
		{
			base.Start();
			AddButtonEvents();
			EventBus.Instance.AddListener<SlotChannel.CurrentModalChanged>(this, AtTopModalChanged);
            AttachXpromoButton();
            EventBus.Instance.Publish<SlotChannel.AttachPrefab>(new SlotChannel.AttachPrefab(
				"MagicBalance", 
				"MagicBalancePrefab", 
				"slot_magic_balance", 
				new SlotChannel.CustomModalSetup((go) => 
					{
						balanceGO = go;
					}),
				this.gameObject)
			);

			// play_quantity is read as an int once in Start, and the play button's check uses this
			// cached value.
			playCost = GetMHModule<CoinsMHModule>().play_quantity.AsInt;

			playCostText.text = playCost + "";

			EventBus.Instance.Publish<SlotChannel.AttachPrefab>(new SlotChannel.AttachPrefab(
				"MainMenuExtras", 
				"ExtrasBtn", 
				"extras_button", 
				null,
				this.gameObject));
		}

        private void AttachXpromoButton()
		{
			StartCoroutine(AttachXpromoButtonCoroutine());
		}
        
		System.Collections.IEnumerator AttachXpromoButtonCoroutine()
		{
            // Clear the slot to avoid duplicated prefabs
            Slot[] slots = GetComponentsInChildren<Slot>();
            GameObject slotGO = null;

            foreach (Slot slot in slots)
            {
                string[] slotLabels = slot.GetLabels();

                foreach (string labelName in slotLabels)
                {
                    if(labelName == "main_menu_play_online")
                    {
                        slotGO = slot.gameObject;
                        // This break only leaves the label loop while the slot loop keeps going,
                        // so if several slots carry the label, the last one found is the one
                        // cleared.
                        break;
                    }
                }
            }

            if (slotGO != null)
            {
                GameObjectHelper.ClearChildren(slotGO.transform);
                // Wait until next frame so all the nodes destroy themselves properly
                yield return true;
            }

            // If there is at least one banner that we can show, create the direct button
            if(MHCrossPromo.GetInstance().HasValidBanners(CrossPromo.MHxPromo.Type.DIRECT_BUTTON, CrossPromo.MHxPromo.PlacementZone.DIRECT_BUTTON_MAIN_MENU))
            {
                // The button goes into the same "main_menu_play_online" label that was cleared
                // above, so repeated runs do not stack buttons.
                EventBus.Instance.Publish<SlotChannel.AttachPrefab>(new SlotChannel.AttachPrefab(
                    "XpromoModalsAndBanners",
                    "PlayOnlineButton",
                    "main_menu_play_online",
                    null,
                    this.gameObject)
                );
            }
            else
            {
                Log("Versus MainMenuViewModel", "No valid banners found!");
            }

            yield break;
    }

		public void AttachModal(ModalViewModel modalViewModal)
		{
			myModalView = modalViewModal;
		}

		private void AddButtonEvents()
		{
			playLocalMultiplayerButton.onClick.AddListener(() => {
				
				// The callback receives whether playCost coins are available and picks between
				// starting and opening the shop.
				EventBus.Instance.Publish<CurrenciesChannel.CheckAvailableCurrency<Currency.Coins>>(
					new CurrenciesChannel.CheckAvailableCurrency<Currency.Coins>(playCost, 
						(bool hasCurrency) => 
						{	
							if(hasCurrency)
							{
								// The origin is published before the modal finishes; in
								// VersusScreenFlow's ApplicationStartMetaScreen entry,
								// TournamentMetaScreen follows MainMenuScreen.
								EventBus.Instance.Publish<TournamentChannel.TournamentOriginChanged>(new TournamentChannel.TournamentOriginChanged(TournamentStartOrigin.MainMenu));

								CloseMaineMenu();
							}
							else
							{
								EventBus.Instance.Publish<NavigationChannel.Open>(new NavigationChannel.Open(new MHNavigationChannel.MagicShopMetaScreen()));
							}
						}));

			});
		}

		private void CloseMaineMenu()
		{
			myModalView.Finish ();
		}

		private void OnDestroy()
		{
			EventBus.Instance.RemoveAllListeners (this);
		}

		#region EVENTS
		private void AtTopModalChanged(SlotChannel.CurrentModalChanged e)
		{
			// Top-modal events can arrive before the balance prefab's setup callback has run, and
			// those are ignored.
			if(balanceGO == null)
			{
				return;
			}
			// Example: when the magic shop modal comes on top, modalVM differs from myModalView
			// and the balance is hidden; when the menu is on top again, it is shown.
			if(e.modalVM == myModalView)
			{
				balanceGO.SetActive(true);
			}
			else
			{
				balanceGO.SetActive(false);
			}
		}
		#endregion
	}
}
