/*
 * Checks the tournament program's shop: the packages it lists, the daily free magic, purchases
 * checked by billing and the game server, and diamond conversion. StartInShop opens the program on
 * its shop start screen. Balance and PurchaseEnds read currencies and purchase results through the
 * event bus. PaidWithServerAt makes billing report payment and points validation at a server, and
 * returns an undo action that callers run in finally.
 */
using System.Collections.Generic;
using AlraVex;
using DRADAFEN;
using Jalbelio.Currencies;
using Jalbelio.Currencies.Rewards;
using Jalbelio.Events;
using Jalbelio.Navigation;
using Jalbelio.SplitTests;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace Game.Tests.Tournament
{
	public class ShopTests
	{
		const string Shop = "ModalLayer/ShopModal/Packages/";

		/// <summary>
		/// The tournament program with Default_screen_to_start on its ZeroMagicShopModal case.
		/// </summary>
		static Play StartInShop()
		{
			ConfigMain main = Resources.Load<ConfigMain>("Programs/tournament/ConfigMain");
			// Case 1 opens the shop at start. The value goes back to -1 after the start-up wait,
			// because the loaded asset is shared by later runs.
			main.Default_screen_to_start = 1;
			try
			{
				return new Play("tournament").Wait(2);
			}
			finally
			{
				main.Default_screen_to_start = -1;
			}
		}

		static int Balance<T>() where T : Currency
		{
			int quantity = -1;
			// The answer comes through the callback; if none arrives before Publish returns, -1 is
			// returned.
			EventBus.Instance.Publish(new CurrenciesChannel.GetAvailableCurrency<T>(q => quantity = q));
			return quantity;
		}

		/// <summary>
		/// Billing answers paid and the game server is at url until the returned action undoes both.
		/// </summary>
		static System.Action PaidWithServerAt(string url)
		{
			// The previous base URL is captured so the returned action can restore it.
			string before = ConfigManager.ConfigUrls.Mhapi_base;
			ConfigManager.ConfigUrls.Mhapi_base = url;
			StoreInventory.answerPaidForTests = true;
			return () => { StoreInventory.answerPaidForTests = false; Resources.Load<ConfigUrls>("Programs/tournament/ConfigUrls").Mhapi_base = before; };
		}

		static List<IAPChannel.PurchaseEnd> PurchaseEnds(object owner)
		{
			List<IAPChannel.PurchaseEnd> ends = new List<IAPChannel.PurchaseEnd>();
			// Listening starts here, so this must be called before the click whose result is read.
			// The list fills as events arrive.
			EventBus.Instance.AddListener<IAPChannel.PurchaseEnd>(owner, e => ends.Add(e));
			return ends;
		}

		[Fact]
		public void TheStartShopListsTheNonPayerMagicPackagesWithPricesAndTags()
		{
			string tree = StartInShop().Tree();
			Assert.Contains(Shop + "4_magic_5/Price  \"$5.00\"", tree);
			Assert.Contains(Shop + "10_magic_10/Tag  \"MostPopular\"", tree);
			Assert.Contains(Shop + "65_magic_40/Quantity  \"65\"", tree);
			Assert.Contains(Shop + "65_magic_40/Tag  \"BestValue\"", tree);
			Assert.Contains(Shop + "1_magic_2/Price  \"$2.00\"", tree);
			Assert.Contains(Shop + "1_magic_0_dailyfree/Price  \"Free\"", tree);
			// dolphin, welcome-shop and narrow-loss packages are not for this shop and user
			Assert.DoesNotContain("16_magic_20", tree);
			Assert.DoesNotContain("4_magic_1/", tree);
			Assert.DoesNotContain("extratime", tree);
		}

		[Fact]
		public void TheMenusExtrasButtonMarksTheDailyFreeMagicWhichTakingAddsAtOnceAndStartsItsCooldown()
		{
			const string Extras = "ScreenLayer/MainMenu/Extras/ExtrasBtn";
			Play play = new Play("tournament").Wait(3);
			// The menu marks the daily free magic before the shop is opened.
			Assert.Contains(Extras + "/DailyFreeIcon  \"Free\"", play.Tree());
			play.Click(Extras).Wait(2);
			Assert.Contains(Shop + "4_magic_5/Price  \"$5.00\"", play.Tree());
			List<IAPChannel.PurchaseEnd> ends = PurchaseEnds(this);
			int claims = 0;
			EventBus.Instance.AddListener<CurrenciesChannel.RewardWasClaimed<FreeMagicCooldown>>(this, e => claims++);

			play.Click(Shop + "1_magic_0_dailyfree/Buy").Wait(1);
			// Taking the free package skips the payment flow, fires one claim, adds one magic at
			// once and removes the package.
			Assert.Equal(PurchaseResult.skippedFlow, Assert.Single(ends).result);
			Assert.Equal(1, claims);
			Assert.Equal(1, Balance<Currency.Magic>());
			Assert.DoesNotContain("dailyfree", play.Tree());

			// Six seconds after closing, the menu marker is gone because the package's cooldown is
			// running.
			play.Click("ModalLayer/ShopModal/Close").Wait(6);
			Assert.DoesNotContain("DailyFreeIcon", play.Tree());
		}

		[Fact]
		public void ASplitTestsPackagesGroupAddsItsPackagesToTheShop()
		{
			Play play = StartInShop();
			Assert.DoesNotContain("2_magic_2", play.Tree());
			play.Click("ModalLayer/ShopModal/Close").Wait(1);

			// Setting packages_group and reopening the shop adds that group's packages.
			EventBus.Instance.Publish(new SplitTestChannel.SplitTestDataUpdate(new SplitTestServerData(
				new Dictionary<string, string>() { { "packages_group", "tow1_test1_v2" } })));
			EventBus.Instance.Publish(new NavigationChannel.Open(new MHNavigationChannel.MagicShopMetaScreen()));
			string tree = play.Wait(2).Tree();
			Assert.Contains(Shop + "2_magic_2/Price  \"$2.00\"", tree);
			Assert.Contains(Shop + "20_magic_10/Quantity  \"20\"", tree);
			Assert.DoesNotContain("5_magic_10", tree); // the other group's, and a dolphin's in the default set
		}

		[Fact]
		public void AStorePackageEndsUnpaidAndTheBalanceStays()
		{
			Play play = StartInShop();
			List<IAPChannel.PurchaseEnd> ends = PurchaseEnds(this);

			// Without a paid answer from billing, the purchase ends canceled with the clicked SKU,
			// and nothing is added.
			play.Click(Shop + "10_magic_10/Buy").Wait(1);
			IAPChannel.PurchaseEnd end = Assert.Single(ends);
			Assert.Equal("10_magic_10", end.package.GetSku());
			Assert.Equal(PurchaseResult.canceled, end.result);
			Assert.Equal(0, Balance<Currency.Magic>());
		}

		[Fact]
		public void APaidPurchaseIsValidatedByTheGameServerAndAddsItsPackage()
		{
			using (GameServer.LocalServer server = new GameServer.LocalServer())
			{
				Play play = StartInShop();
				// undo runs in finally, so the paid flag and URL are restored even if an assertion
				// fails.
				System.Action undo = PaidWithServerAt(server.BaseUrl);
				try
				{
					List<IAPChannel.PurchaseEnd> ends = PurchaseEnds(this);
					UserManager user = null;
					PiggyBankManager piggyBank = null;
					EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<UserManager>>(this, e => user = e.instance);
					EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<PiggyBankManager>>(this, e => piggyBank = e.instance);

					// The validated purchase adds ten magic and marks the user as a regular payer.
					play.Click(Shop + "10_magic_10/Buy").Wait(2);
					Assert.Equal(PurchaseResult.success, Assert.Single(ends).result);
					Assert.Equal(10, Balance<Currency.Magic>());
					Assert.Equal(PayingStatus.regular, user.UserPayingStatus);

					// The second purchase, a piggy bank package, gives two units and sets the
					// piggy bank purchase count to 1.
					play.Wait(1).Click(Shop + "2_piggybank_5/Buy").Wait(2);
					Assert.Equal(PurchaseResult.success, ends[1].result);
					Assert.Equal(2, Balance<Currency.PiggyBank>());
					Assert.Equal(1, piggyBank.GetPiggyBankPurchaseNumber());
				}
				finally
				{
					undo();
				}
			}
		}

		[Fact]
		public void APaidPurchaseTheServerCannotValidateEndsNotValid()
		{
			Play play = StartInShop();
			string stoppedUrl;
			// The server is disposed at once, so nothing listens at its URL; validation fails and
			// the purchase ends notValid.
			using (GameServer.LocalServer stopped = new GameServer.LocalServer())
			{
				stoppedUrl = stopped.BaseUrl;
			}
			System.Action undo = PaidWithServerAt(stoppedUrl);
			try
			{
				List<IAPChannel.PurchaseEnd> ends = PurchaseEnds(this);
				play.Click(Shop + "4_magic_5/Buy").Wait(2);
				Assert.Equal(PurchaseResult.notValid, Assert.Single(ends).result);
			}
			finally
			{
				undo();
			}
		}

		[Fact]
		public void DiamondsConvertIntoMagicAtTheModulesRate()
		{
			Play play = StartInShop();
			play.Click("ModalLayer/ShopModal/Close").Wait(1);
			// Five diamonds arrive as a reward before the conversion modal opens.
			EventBus.Instance.Publish(new CurrenciesChannel.UpdateCurrencyQuantity<Currency.Diamonds>(5, CurrencyUpdateSource.Reward));
			EventBus.Instance.Publish(new NavigationChannel.Open(new MHNavigationChannel.ConvertDuringRoundScreen(Manager.ScreenType.Modal)));
			const string Modal = "ModalLayer/ConvertDuringRoundModal";
			Assert.Contains(Modal + "/Packages/4_magic_5", play.Wait(1).Tree());

			// Converting spends all five diamonds for ten magic, and the modal then closes.
			play.Click(Modal + "/Convert").Wait(2);
			Assert.Equal(0, Balance<Currency.Diamonds>());
			Assert.Equal(10, Balance<Currency.Magic>());
			Assert.DoesNotContain(Modal, play.Tree());
		}
	}
}
