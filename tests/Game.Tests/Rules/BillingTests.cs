/*
 * Opens the versus program's shop from the extras button, buys one coin package and checks two
 * things: exactly one purchase ends without success, and the coin balance shown afterwards still
 * reads 100.
 */
using System.Collections.Generic;
using DRADAFEN;
using Jalbelio.Events;
using Xunit;

namespace Game.Tests.Rules
{
	public class BillingTests
	{
		const string Menu = "ScreenLayer/VersusMainMenu";

		[Fact]
		public void AStorePurchaseEndsUnpaidAndLeavesTheBalance()
		{
			Play play = new Play("versus").Wait(3);
			play.Click("ModalLayer/XPromoInterstitial/Close").Wait(1);
			play.Click(Menu + "/Extras/ExtrasBtn").Wait(2);
			List<IAPChannel.PurchaseEnd> ends = new List<IAPChannel.PurchaseEnd>();
			// This listener is registered only after the shop opens, so it collects just the
			// purchase ends caused by the Buy click.
			EventBus.Instance.AddListener<IAPChannel.PurchaseEnd>(this, e => ends.Add(e));

			play.Click("ModalLayer/ShopModal/Packages/300_coins_2/Buy").Wait(1);
			IAPChannel.PurchaseEnd end = Assert.Single(ends);
			Assert.Equal("300_coins_2", end.package.GetSku());
			Assert.NotEqual(PurchaseResult.success, end.result);

			play.Click("ModalLayer/ShopModal/Close").Wait(2);
			Assert.Contains(Menu + "/Balance/CoinBalance/Amount  \"100\"", play.Tree());
		}
	}
}
