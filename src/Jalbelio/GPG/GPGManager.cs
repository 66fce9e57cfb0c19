/*
 * Activates the Play Games platform and signs the player in, either at start or later, when the
 * main menu opens or a non-single tournament starts, as the GPGSMHModule settings choose.
 * Activation publishes a provider event that carries this manager. A successful sign-in publishes
 * GPGChannel.Login with the local user. GPGEventsProvider and GPGQuestsManager wait for both
 * before they initialise.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using Jalbelio;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Navigation;
using AlraVex;
using System;
using UnityEngine;
using GooglePlayGames;

namespace Jalbelio.GPG
{
	[DisallowMultipleComponent]
	public class GPGManager : MHBehaviour
	{
		public bool isLoggedIn;

		public bool useSocialClass = false;

		public GPGSMHModule module { get; private set; }

		public bool inited
		{
			get
			{
				return this.localUser != null;
			}
		}

		public PlayGamesLocalUser localUser { get; private set; }

		private void Start()
		{
			base.Start();
			this.module = GPGManager.GetMHModule<GPGSMHModule>();
			// A missing or disabled module deactivates the whole object, so no sign-in is tried.
			if (this.module == null || this.module.enabled.AsBool == false)
			{
				base.gameObject.SetActive(false);
				return;
			}
			if (module.app_start_init.AsBool)
			{
				Init(module.app_start_sign_in.AsBool);
			}

			// Without sign-in at start, the first main-menu auto-open or non-single tournament
			// start signs in and removes both listeners.
			if (!module.app_start_sign_in.AsBool)
			{
				AttachLoginListeners();
			}
		}

		public void Init(bool forceLogin = true)
		{
			// localUser is set only when activation gets that far, so a failed Init can be retried
			// and a successful one runs once.
			if (this.inited)
			{
				return;
			}
			try
			{
				this.Log("GPG ", "Activate");
				PlayGamesClientConfiguration pgcc = new PlayGamesClientConfiguration.Builder().RequireGooglePlus().Build();
				PlayGamesPlatform.InitializeInstance(pgcc);
				PlayGamesPlatform.DebugLogEnabled = this.enabledLogging;
				PlayGamesPlatform.Activate();
				// Read after Activate, which makes Play Games the active social platform behind
				// UnityEngine.Social.
				this.localUser = (PlayGamesLocalUser)UnityEngine.Social.localUser;
				Jalbelio.Events.EventBus.Instance.Publish<Jalbelio.Events.StickyChannel.ProviderRequestAsync<GPGManager>>(new Jalbelio.Events.StickyChannel.ProviderRequestAsync<GPGManager>(this));
				if (forceLogin)
				{
					this.SignIn();
				}
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
		}

		public void SignIn()
		{
			// Before Init has stored localUser, Init activates the platform and then signs in.
			if (!this.inited)
			{
				this.Init(true);
				return;
			}
			if (this.localUser.authenticated)
			{
				this.Log("GPG ", "signIn aborted, already authenticated");
				return;
			}
			try
			{
				// Both branches end in AfterSignIn. useSocialClass only picks whether
				// authentication goes through UnityEngine.Social or through the stored user.
				if (useSocialClass)
				{
					UnityEngine.Social.localUser.Authenticate(delegate(bool success)
						{
							this.AfterSignIn(success);
						});
				}
				else
				{
					localUser.Authenticate(this.AfterSignIn);
				}
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
			// Logged as soon as authentication starts, before AfterSignIn runs.
			this.Log("GPG ", "signIn");
		}

		protected void AfterSignIn(bool success)
		{
			try
			{
				// A failed sign-in publishes nothing, so dependents keep waiting for a later
				// SignIn.
				if (success)
				{
					Logger.Info("GPG Social.localUser ID" + UnityEngine.Social.localUser.id);
					Jalbelio.Events.EventBus.Instance.Publish(new GPGChannel.Login(this.localUser));
				}
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
			this.Log("GPG ", "Social.localUser Authenticate" + success + " vs " + this.localUser.authenticated);
		}

		protected void AttachLoginListeners()
		{
			base.eventBus.AddListener<NavigationChannel.AutoOpen>(this, AtAutoOpenNode);
			base.eventBus.AddListener<TournamentChannel.TournamentStarted>(this, AtTournamentStarted);
		}

		protected void DetachLoginListeners()
		{
			base.eventBus.RemoveListener<NavigationChannel.AutoOpen>(this, AtAutoOpenNode);
			base.eventBus.RemoveListener<TournamentChannel.TournamentStarted>(this, AtTournamentStarted);
		}

		protected void AtAutoOpenNode(NavigationChannel.AutoOpen ev)
		{
			if (ev.screen.GetType().Name == typeof(MHNavigationChannel.MainMenuScreen).Name)
			{
				SignIn();
				DetachLoginListeners();
			}
		}

		protected void AtTournamentStarted(TournamentChannel.TournamentStarted startedEvent)
		{
			if (startedEvent.type != TournamentChannel.TournamentStarted.TournamentType.Single)
			{
				SignIn();
				DetachLoginListeners();
			}
		}
	}
}
