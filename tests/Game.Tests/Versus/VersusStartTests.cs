/*
 * Checks the versus program's start: the splash, the cross-promo interstitial shown before the
 * main menu, and the menu's cost and balance. It also checks that the shop's daily free coins can
 * be taken once, even across a restart on the same data directory, and that turning the
 * cross-promo setting off skips the interstitial. Menu is public so VersusRoundTests builds its
 * paths from it.
 */
using CrossPromo;
using UnityEngine;
using Xunit;

namespace Game.Tests.Versus
{
	public class VersusStartTests
	{
		public const string Menu = "ScreenLayer/VersusMainMenu";

		[Fact]
		public void StartShowsTheInterstitialThenTheMenuWithCostAndBalance()
		{
			Play play = new Play("versus");
			Assert.Contains("ScreenLayer/Splash/Loading", play.Tree());
			play.Wait(3);
			// At 3 s the interstitial is showing and the menu is not in the dump yet.
			Assert.Contains("ModalLayer/XPromoInterstitial/BannerText", play.Tree());
			Assert.DoesNotContain(Menu, play.Tree());

			play.Click("ModalLayer/XPromoInterstitial/Close").Wait(1);
			string tree = play.Tree();
			Assert.DoesNotContain("XPromoInterstitial", tree);
			// The play cost is 10 and the starting balance is 100.
			Assert.Contains(Menu + "/Play/Cost  \"10\"", tree);
			Assert.Contains(Menu + "/Balance/CoinBalance/Amount  \"100\"", tree);
			Assert.Contains(Menu + "/Extras/ExtrasBtn  [button]", tree);
		}

		[Fact]
		public void TheShopsDailyFreeCoinsAreTakenOnceAndTheRibbonGoesUntilTheCooldownEnds()
		{
			const string Free = "ModalLayer/ShopModal/Packages/50_coins_0_dailyfree";
			Play play = new Play("versus").Wait(3).Click("ModalLayer/XPromoInterstitial/Close").Wait(1);
			Assert.Contains(Menu + "/Extras/ExtrasBtn/FreeCoinsRibbon  \"Free coins\"", play.Tree());
			play.Click(Menu + "/Extras/ExtrasBtn").Wait(1);
			Assert.Contains(Free + "/Price  \"Free\"", play.Tree());

			string tree = play.Click(Free + "/Buy").Wait(1).Click("ModalLayer/ShopModal/Close").Wait(1).Tree();
			// Taking the free package raises 100 to 150 and removes the menu's free-coins ribbon.
			Assert.Contains(Menu + "/Balance/CoinBalance/Amount  \"150\"", tree);
			Assert.DoesNotContain("FreeCoinsRibbon", tree);
			// A restart on GAME_DATA_DIR keeps the claim, so neither the ribbon nor the free
			// package comes back.
			play = new Play("versus", dataDir: System.Environment.GetEnvironmentVariable("GAME_DATA_DIR")).Wait(3).Click("ModalLayer/XPromoInterstitial/Close").Wait(1);
			Assert.DoesNotContain("FreeCoinsRibbon", play.Click(Menu + "/Extras/ExtrasBtn").Wait(1).Tree());
			Assert.DoesNotContain(Free, play.Tree());
		}

		[Fact]
		public void WithCrossPromoDisabledTheMenuFollowsTheSplash()
		{
			// The loaded settings asset is changed in memory for this test only.
			XPromoSettings settings = Resources.Load<XPromoSettings>("Programs/versus/CrossPromo");
			settings.xPromoEnabled = false;
			try
			{
				Play play = new Play("versus").Wait(3);
				Assert.DoesNotContain("XPromoInterstitial", play.Tree());
				Assert.Contains(Menu + "/Play  [button]", play.Tree());
			}
			finally
			{
				// Restored in finally, so later tests see the interstitial even if an assertion
				// above fails.
				settings.xPromoEnabled = true;
			}
		}
	}
}
