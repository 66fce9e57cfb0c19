/*
 * Runs the main menu modal. When the modal attaches, it wires the play button and asks slots to
 * attach the extras, quest, cross-promo and Facebook prefabs. It also subscribes to provider
 * events for split-test settings, Play Games and Facebook. The play and extras buttons start
 * disabled and are enabled by AnimFinished once the modal's in-animation ends. Quest settings come
 * from split-test values, and the quest button is only created after the GPGManager provider event
 * arrives. Facebook login and logout swap one button for the other, re-attaching after a
 * one-second Invoke delay.
 */
#region Using Directives

using CrossPromo;
using GooglePlayGames;
using Jalbelio;
using Jalbelio.Base;
using Jalbelio.Events;

using Jalbelio.Events.FacebookChannel;
using Jalbelio.GPG;
using Jalbelio.Localizations;
using Jalbelio.Modals;
using Jalbelio.Navigation;
using Jalbelio.SplitTests;
using static AlraVex.MHNavigationChannel;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace AlraVex
{
	public class MainMenuViewModel : MHBehaviour, IModalEventListener
    {
		public FacebookManager fbManager;
        protected ModalViewModel myModalView;
        protected GameObject playGO;
		protected SplitTestsManager splitTestsManager;
		protected GPGManager gpgManger;
		protected Button extrasButton;
		protected Button playButton;
		/// <summary>
		/// Wraps AtQuestButtonClick with a throttleTime of 0.4; it is created only in the
		/// GPGManager handler, so gpgManger is already set whenever it exists.
		/// </summary>
		protected ThrottleCallback questBtn;

		public bool attachMoreGamesButton=true;
		protected bool questButtonEnabled=true;
		/// <summary>
		/// When true, a quest click publishes OpenQuestsClick and closes the menu; when false, it
		/// asks for GPGQuestsManager and calls ViewQuests instead.
		/// </summary>
		protected bool questButtonOpenMHModal=true;

        #region Unity Methods

		public void AtModalAttach(ModalChannel.AtModalAttach e)
        {
			this.Log("FBLVM", "AtModalAttach");
            myModalView = e.modalViewModel;

            playGO = transform.Find("Panel/play" ).gameObject;
			playButton = playGO.GetComponent<Button>();
			playButton.onClick.AddListener(()=>AtPlayButtonClick() );
			// Stays disabled until AtModalInAnimationFinished calls AnimFinished.
			playGO.GetComponent<Button>().interactable = false; // whait for animation

			EventBus.Instance.Publish( new SlotChannel.AttachPrefab(targetSlug: "MainMenuExtras", id : "ExtrasBtn", prefabResourceName: "extras_button"
			, customModalSetup: (go) =>
				{
					extrasButton = go.GetComponent<Button>();
				}
			) );
			// no anim
			if (extrasButton!=null) {extrasButton.interactable = false;}

			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<SplitTestsManager>>(this,(ev)=>{
					splitTestsManager = ev.instance;

					if (splitTestsManager.HasData())
					{
						// Both values default to TRUE when the split-test data lacks the key. If
						// the GPGManager event arrives before this handler has run, the quest
						// decision below uses the field's initial true.
						questButtonEnabled = splitTestsManager.GetCurrentData().GetValueFor("quest_button_available","TRUE").AsBool;
						questButtonOpenMHModal = splitTestsManager.GetCurrentData().GetValueFor("quest_button_our_modal","TRUE").AsBool;
					}
				}
			);
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<GPGManager>>(this,(ev)=>{
					gpgManger = ev.instance;
					if (questButtonEnabled)
					{
						questBtn = new ThrottleCallback(AtQuestButtonClick, "mainMenuQuestBtn");
						questBtn.throttleTime = 0.4f;
						EventBus.Instance.Publish( new SlotChannel.AttachPrefab(targetSlug: "MainMenuExtras", id : "QuestsBtn", prefabResourceName: "quests_button"
						, customModalSetup: (go) =>
							{
								go.GetComponent<Button>().onClick.AddListener(()=>{
									questBtn.Trigger();
								});
							}
						) );
					}
					else
					{
						Logger.Warn("Do not put Quest button - questButtonEnabled "+questButtonEnabled);
					}
				}
			);
			// The more-games button needs every check to pass: the inspector flag, cross-promo
			// enabled, its banner manager initialized, and at least one valid interstitial for the
			// more-games placement.
			if (attachMoreGamesButton && MHCrossPromo.isEnabled && MHCrossPromo.GetInstance().bannerManager.initialized && MHCrossPromo.GetInstance().HasAnyValidInterstitials(MHxPromo.PlacementZone.INTERSTITIAL_MORE_GAMES_BUTTON)) {
				EventBus.Instance.Publish( new SlotChannel.AttachPrefab(targetSlug: "XpromoModalsAndBanners", id: "MoreGamesButton", prefabResourceName: "slot_crosspromo_moregames_button", customModalSetup: null,parentThisGO:this.gameObject) );
			}

			LoadFacebookButton();
        }

		public void AtModalShow(ModalChannel.AtModalShow e)
        {
			this.Log("FBLVM", "AtModalShow");
		}


        public void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e)
        {
        }

        public void AtModalHide(ModalChannel.AtModalHide e)
        {
        }

        public void AtModalDetach(ModalChannel.AtModalDetach e)
        {       
            // Every AddListener call in this class passes this as owner, and that owner is what
            // this call uses to drop them all on detach.
            EventBus.Instance.RemoveAllListeners(this);
        }

        public void AtModalClickClose(ModalChannel.AtModalTouchClose e)
        {
            // Only the back button opens the quit menu; other close touches are ignored.
            if (e.isBackButton)
            {
                EventBus.Instance.Publish(new NavigationChannel.Open(new QuitMenuScreen(Jalbelio.Navigation.Manager.ScreenType.Modal)));
            }
        }
		public void AtModalEnter(ModalChannel.AtModalEnter e) {
		}
		public void AtModalExit(ModalChannel.AtModalExit e) {
		}
		public void AtModalInAnimationFinished(ModalChannel.AtModalInAnimationFinished e)
        {
			AnimFinished();
		}        

		public void AtModalOutAnimationFinished(ModalChannel.AtModalOutAnimationFinished e)
        {
        }

		/// <summary>
		/// Play button is pressed transition into game screen
		/// </summary>
		public void AtPlayButtonClick()
        {
            // Publishes the tournament origin before Finish closes the menu.
            EventBus.Instance.Publish(new TournamentChannel.TournamentOriginChanged(TournamentStartOrigin.MainMenu));
			this.Log("MM", "click on play");
			myModalView.Finish();
        }

		/// <summary>
		/// The branches form a ladder. If Play Games is not inited, it calls Init(true). If it is
		/// inited but the user is not authenticated, it calls SignIn. Only an authenticated user
		/// reaches the quests, so the first clicks can go to setup before a later click opens them.
		/// </summary>
		public void AtQuestButtonClick()
        {
			if (gpgManger.inited)
			{
				if (gpgManger.localUser.authenticated)
				{
					if (questButtonOpenMHModal)
					{
						this.Log("MM", "click on quests");
						int resultCount = EventBus.Instance.PublishWithFeedback(new Jalbelio.GPG.GPGChannel.OpenQuestsClick());
						// Zero from PublishWithFeedback is treated as nothing handling
						// OpenQuestsClick, so the menu stays open instead of finishing into
						// nothing.
						if (resultCount == 0)
						{
							Debug.LogError("Quests button clicked, but will not work.");
							return;
						}

						myModalView.Finish();
					}
					else
					{
						// Each click in this branch adds one more listener owned by this object;
						// all are dropped at AtModalDetach.
						EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<GPGQuestsManager>>(this, (ev) =>
							{
								ev.instance.ViewQuests();
							});
					}
				}
				else
				{
					gpgManger.SignIn();
				}
			}
			else
			{
				gpgManger.Init(true);
			}
        }
		#endregion
        #region Methods
		/// <summary>
		/// Subscribes to the Facebook login, logout and failure events, then picks which button to
		/// attach from the FacebookManager state once its provider event arrives.
		/// </summary>
		void LoadFacebookButton()
        {
            EventBus.Instance.AddListener<Login>(this, AtFacebookLogin);
            EventBus.Instance.AddListener<Logout>(this, AtFacebookLogout);
            EventBus.Instance.AddListener<LoginFailed>(this, AtFacebookLoginFailed);

			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<FacebookManager>>(this, (ev) =>
				{
					fbManager = ev.instance;
					// A user who is logged in and has data gets the logout button; any other state
					// gets the login button.
					if (fbManager.isLoggedInAndHasData())
					{
						AttachLogoutButton();			
					}
					else
					{
						AttachLoginButton();
					}
				});
        }

		void AttachLoginButton()
        {
			EventBus.Instance.Publish( new SlotChannel.AttachPrefab(targetSlug: "MainMenuExtras",
				id: "FacebookLogin",
				prefabResourceName: "facebook_button_login",
				customModalSetup: (loginGO) =>
				{
					if (loginGO == null)
						return;


					// The attached object is activated before its Button is looked up. If the
					// prefab has no Button, it is left active but not wired.
					loginGO.SetActive(true);
					var but = loginGO.GetComponent<Button>();
					if (but == null)
						return;
					but.onClick.AddListener(() =>
						{
							if (fbManager == null)
							{
								throw new UnityException("fbManager is null in mainmenu");
							}

							fbManager.LoginFB();
							// Returns the login button to its pool; the Login or LoginFailed event
							// later brings back a button through Invoke.
							loginGO.GetComponent<IPoolRelease>().ReleaseObject();
							// The flag passed is false for the login button and true for the
							// logout button.
							EventBus.Instance.Publish(new FacebookButtonPressed(false));
						});
				},
				parentThisGO: this.gameObject
				,useSafearea: true
			));
        }

		void AttachLogoutButton()
		{
			EventBus.Instance.Publish(new SlotChannel.AttachPrefab(targetSlug: "MainMenuExtras",
				id: "FacebookLogout",
				prefabResourceName: "facebook_button_logout",
				customModalSetup: (logoutGO) =>
				{
					if (logoutGO == null)
					{
						Debug.LogError("logoutGO is null after attach");
						return;
					}

					logoutGO.SetActive(true);
					var logoutButton = logoutGO.GetComponent<Button>();

					logoutButton.onClick.AddListener(() =>
					{
						// Checked again at click time because the captured object may have been
						// destroyed since it was attached.
						if (logoutGO == null)
						{
							Debug.LogError("logoutGO is null after pressing it.");
							return;
						}
						if (fbManager == null)
						{
							throw new UnityException("fbManager is null in mainmenu");
						}

						fbManager.Logout();

						var releaseHandler = logoutGO.GetComponent<IPoolRelease>();
						if (releaseHandler == null)
						{
							Debug.LogError("logoutGO missing IPoolRelease");
						}
						else
						{
							releaseHandler.ReleaseObject();
						}
						EventBus.Instance.Publish(new FacebookButtonPressed(true));
					});

				},
				parentThisGO: this.gameObject
				,useSafearea: true
			));
		}


		public void AtFacebookLogin(Login e)
		{
			// Invoke finds the method by its string name after a one-second delay, so renaming
			// AttachLogoutButton or AttachLoginButton breaks these calls without a compile error.
			Invoke("AttachLogoutButton", 1);
		}

		public void AtFacebookLogout(Logout e)
		{
			Invoke("AttachLoginButton", 1);
		}

		public void AtFacebookLoginFailed(LoginFailed e)
		{
			Invoke("AttachLoginButton", 1);
		}

		/// <summary>
		/// Enables each button only if it still exists and is disabled, so a second call or a
		/// missing extras button does nothing.
		/// </summary>
		public void AnimFinished() {
			if (playButton != null && playButton.gameObject != null && !playButton.interactable ) {
				playButton.interactable = true;
			}
			if (extrasButton != null && extrasButton.gameObject != null && !extrasButton.interactable ) {
				extrasButton.interactable = true;
			}
		}
        #endregion
    }
}
