/*
 * Runs the tournament program and checks its cross-promo interstitials, in-round banners, sale
 * purchases and AdMob banner conditions. WithFeed edits the CrossPromo settings asset loaded from
 * resources. In a finally block it puts the banner list back and re-enables cross-promo, so later
 * tests get the stock feed even when an assertion fails. Pieces of a shown interstitial are
 * checked to return to a pool in their prefab state and to be reused on the next show.
 */
using System;
using System.Collections.Generic;
using AlraVex;
using CrossPromo;
using DRADAFEN;
using Jalbelio.AdMob;
using Jalbelio.AdMob.Rewarded;
using Jalbelio.Events;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zone = CrossPromo.MHxPromo.PlacementZone;

namespace Game.Tests.Tournament
{
	public class CrossPromoTests
	{
		const string Modal = "ModalLayer/XPromoInterstitial";

		/// <summary>
		/// Runs with the tournament feed changed by the edit, and puts it back afterwards.
		/// </summary>
		static void WithFeed(Action<XPromoSettings> edit, Action run)
		{
			XPromoSettings settings = Resources.Load<XPromoSettings>("Programs/tournament/CrossPromo");
			MHBanner[] banners = settings.banners;
			try
			{
				edit(settings);
				run();
			}
			finally
			{
				settings.banners = banners;
				// xPromoEnabled is reset to true, not to its earlier value, so the feed is
				// expected to be enabled before any edit.
				settings.xPromoEnabled = true;
			}
		}

		static void AddBeforeNagging(XPromoSettings settings, string endDate)
		{
			// A copy is extended and assigned back, which leaves the saved array untouched for
			// WithFeed's restore.
			List<MHBanner> banners = new List<MHBanner>(settings.banners);
			// The second zone is a button that closes the modal, and the tests click it as Zone2.
			banners.Add(new MHBanner()
			{
				name = "before_nagging", type = "BANNER", placementZones = new[] { Zone.INTERSTITIAL_BEFORE_NAGGING }, endDate = endDate,
				versions = new[] { new MHBannerVersion() { name = "portrait", zones = new[] {
					new MHBannerVersionZone() { type = MHBannerVersionZone.Type.TEXT, text = "New: Spider" },
					new MHBannerVersionZone() { type = MHBannerVersionZone.Type.BUTTON, text = "Later", closeModal = true } } } }
			});
			settings.banners = banners.ToArray();
		}

		[Fact]
		public void TheInterstitialBeforeNaggingShowsOnlyWhileItsBannerIsValidAndCrossPromoEnabled()
		{
			// An empty endDate keeps the banner valid: the modal shows before the main menu, and
			// closing it reveals the menu.
			WithFeed(s => AddBeforeNagging(s, ""), () =>
			{
				Play play = new Play("tournament").Wait(3);
				Assert.Contains(Modal + "/Zone1  \"New: Spider\"", play.Tree());
				Assert.DoesNotContain("ScreenLayer/MainMenu", play.Tree());
				play.Click(Modal + "/Zone2").Wait(2);
				Assert.DoesNotContain(Modal, play.Tree());
				Assert.Contains("ScreenLayer/MainMenu/Panel/play", play.Tree());
			});
			// An end date in the past makes the banner invalid, so the menu appears directly.
			WithFeed(s => AddBeforeNagging(s, "2000-01-01"), () =>
			{
				Play play = new Play("tournament").Wait(3);
				Assert.DoesNotContain(Modal, play.Tree());
				Assert.Contains("ScreenLayer/MainMenu/Panel/play", play.Tree());
			});
			WithFeed(s => { AddBeforeNagging(s, ""); s.xPromoEnabled = false; }, () =>
			{
				Play play = new Play("tournament").Wait(3);
				Assert.DoesNotContain(Modal, play.Tree());
				Assert.DoesNotContain("MoreGamesButton", play.Tree());
			});
		}

		[Fact]
		public void TheMoreGamesButtonOpensItsInterstitialWhosePiecesGoBackToThePoolInTheirPrefabLook()
		{
			Play play = new Play("tournament").Wait(3);
			play.Click("ScreenLayer/MainMenu/MoreGames/MoreGamesButton/Button").Wait(1);
			Assert.Contains(Modal + "/Zone1  \"More solitaire games\"", play.Tree());
			GameObject background = PlayerHost.Find(Modal + "/XPromoBannerBackground");
			GameObject text = PlayerHost.Find(Modal + "/Zone1");
			GameObject button = PlayerHost.Find(Modal + "/Zone2");
			// While the modal is shown, the background's green channel is 0.5 and the button has a
			// click handler. After closing, the piece is inactive, its green channel is back to 1,
			// its text is empty and its handler is removed.
			Assert.Equal(0.5f, background.GetComponent<Image>().color.g);
			Assert.NotNull(button.GetComponent<XPromoClickHandler>());

			play.Click(Modal + "/Zone2").Wait(1);
			Assert.DoesNotContain(Modal, play.Tree());
			Assert.False(background.activeSelf);
			Assert.Equal(1f, background.GetComponent<Image>().color.g);
			Assert.Equal("", text.GetComponent<Text>().text);
			Assert.Null(button.GetComponent<XPromoClickHandler>());

			play.Click("ScreenLayer/MainMenu/MoreGames/MoreGamesButton/Button").Wait(1);
			// Reopening finds the very same background and button objects, so the pool reuses its
			// pieces.
			Assert.Same(background, PlayerHost.Find(Modal + "/XPromoBannerBackground"));
			Assert.Same(button, PlayerHost.Find(Modal + "/Zone2"));
		}

		[Fact]
		public void TheSaleShowsItsPackageAndItsBuyButtonStartsThePurchaseWhichEndsUnpaid()
		{
			Play play = new Play("tournament").Wait(3);
			List<string> purchases = new List<string>();
			EventBus.Instance.AddListener<IAPChannel.PurchaseStart>(this, e => purchases.Add("start " + e.package.displayPrice));
			EventBus.Instance.AddListener<IAPChannel.PurchaseEnd>(this, e => purchases.Add("end " + e.result));
			// Shown directly for the after-tourney-win zone, this banner is the sale, with the
			// package price on the Zone1 label; opening it adds a tracking row.
			MHCrossPromo.GetInstance().ShowAnyInterstitialType(Zone.INTERSTITIAL_AFTER_TOURNEY_WIN_CLOSED);
			play.Wait(1);
			string tree = play.Tree();
			Assert.Contains(Modal + "/Zone2  \"20 magic on sale\"", tree);
			Assert.Contains(Modal + "/Zone1/Label  \"Buy for $5.00\"", tree);
			Assert.Contains(TrackingTests.Rows(), r => r.StartsWith("Sale main|Open|"));

			play.Click(Modal + "/Zone1").Wait(2);
			// The purchase starts and ends canceled, and the modal stays open. A second click
			// starts and ends another purchase, four entries in all.
			Assert.Equal(new[] { "start $5.00", "end canceled" }, purchases);
			Assert.Contains(Modal, play.Tree());

			play.Click(Modal + "/Zone1").Wait(2);
			Assert.Equal(4, purchases.Count);
		}

		/// <summary>
		/// Only the model and its list of empty rounds are filled in. Publishing this manager lets
		/// each loop iteration change the round that the in-round banner uses.
		/// </summary>
		class RoundManager : BaseTournamentManager
		{
			public RoundManager(int round)
			{
				TournamentModel model = new TournamentModel(new List<AlraVex.Player>(), null, 3);
				List<List<PlayerMatch>> rounds = new List<List<PlayerMatch>>();
				for (int i = 0; i < round; i++) rounds.Add(new List<PlayerMatch>());
				model.SetTournamentPlayerMatches(rounds);
				tournamentModel = model;
			}
			public override void StartNewTournament() { }
			public override void EndTournament(bool userWon) { }
			public override IEndGameResult GetGameResult() { return null; }
		}

		[Fact]
		public void TheRoundScreensBannerAndEachRoundsShowThatRoundsZoneAndGoBackToThePoolWithTheirSlot()
		{
			Play play = new Play("tournament").Wait(3).Click("ScreenLayer/MainMenu/Panel/play").Wait(3);
			Assert.Contains("ScreenLayer/GameModal/XPromoBanner/Zone1  \"Round 1: try Freecell\"", play.Tree());
			string[] texts = { "Round 1: try Freecell", "Round 2: try Pyramid", "Round 3: try Spider" };
			for (int round = 1; round <= 3; round++)
			{
				EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<BaseTournamentManager>(new RoundManager(round)));
				// The slot is created after the manager changes, so its banner is chosen for that
				// round, and its first label names the round.
				GameObject slot = new GameObject("InRoundBanner");
				slot.transform.SetParent(PlayerHost.Find("ScreenLayer").transform, false);
				slot.AddComponent<XPromoBannerInRoundManager>();
				play.Wait(0.5f);
				Assert.Contains("ScreenLayer/InRoundBanner/Zone1  \"" + texts[round - 1] + "\"", play.Tree());
				Assert.Equal("xpromo_banner_banner_in_game_round_" + round, slot.GetComponent<XPromoSlot>().labels[0]);
				GameObject piece = PlayerHost.Find("ScreenLayer/InRoundBanner/Zone1");

				// Destroying the slot sends its Zone1 piece back to the pool inactive rather than
				// destroying it.
				UnityEngine.Object.Destroy(slot);
				play.Wait(0.5f);
				Assert.DoesNotContain("InRoundBanner", play.Tree());
				Assert.True(piece != null && !piece.activeSelf);
			}
		}

		class Condition : IConditionValidator
		{
			public bool valid;
			public bool IsValid() { return valid; }
		}

		[Fact]
		public void AdMobBannersShowWhileTheirConditionHoldsAndTheirAdIsLoaded()
		{
			// Written as Rules.Fresh because this class lives in the Tournament namespace.
			Rules.Fresh.Start();
			Condition condition = new Condition() { valid = true };
			Banner interstitial = new AdMobInterstitial() { condition = condition };
			Banner rewarded = new AdMobRewarded() { condition = condition };
			GameObject ads = new GameObject("Ads");
			ads.AddComponent<AdMobManager>();
			ads.AddComponent<AdMobRewardedManager>();
			// Before any frame runs, neither banner can show even though the condition holds.
			// After one player-loop step both can show, and a false condition blocks them again.
			Assert.False(interstitial.CanShow(MHBannerVersion.Orientation.PORTRAIT));
			Assert.False(rewarded.CanShow(MHBannerVersion.Orientation.PORTRAIT));

			PlayerLoop.Step(0.1f);
			Assert.True(interstitial.CanShow(MHBannerVersion.Orientation.PORTRAIT));
			Assert.True(rewarded.CanShow(MHBannerVersion.Orientation.PORTRAIT));

			condition.valid = false;
			Assert.False(interstitial.CanShow(MHBannerVersion.Orientation.PORTRAIT));
			Assert.False(rewarded.CanShow(MHBannerVersion.Orientation.PORTRAIT));
		}
	}
}
