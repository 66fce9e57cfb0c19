/*
 * Checks the coin balance and the timers behind free coins and countdowns. Balance queries and
 * updates travel as events over the global EventBus to a CoinManager. As the asserts show, its
 * constructor takes the starting coins used when nothing is saved, a free-coin amount and a
 * cooldown in seconds. Time moves only through Fresh.Run.
 */
using System;
using Jalbelio.Coins;
using Jalbelio.Currencies;
using Jalbelio.Currencies.Rewards;
using Jalbelio.Events;
using Jalbelio.Timers;
using Xunit;

namespace Game.Tests.Rules
{
	public class CurrencyRulesTests
	{
		/// <summary>
		/// The answer arrives through the callback, so this relies on the bus running it during
		/// Publish.
		/// </summary>
		static bool Has(int amount)
		{
			bool has = false;
			EventBus.Instance.Publish(new CurrenciesChannel.CheckAvailableCurrency<Currency.Coins>(amount, h => has = h));
			return has;
		}

		[Fact]
		public void TheBalanceAnswersChecksAndKeepsItsUpdatesInTheDataFolder()
		{
			string dir = Fresh.Start();
			new CoinManager(80, 50, 60);
			Assert.True(Has(80));
			Assert.False(Has(81));

			int told = 0;
			CurrenciesChannel.CurrencyQuantityHasBeenUpdated<Currency.Coins> updated = null;
			EventBus.Instance.AddListener<CurrenciesChannel.CurrencyQuantityHasBeenUpdated<Currency.Coins>>(this, e => updated = e);
			// Spending 30 of 80 reports 50 through the callback and a difference of -30 to
			// listeners.
			EventBus.Instance.Publish(new CurrenciesChannel.UpdateCurrencyQuantity<Currency.Coins>(-30, CurrencyUpdateSource.Purchase, q => told = q));
			Assert.Equal(50, told);
			Assert.Equal(-30, updated.GetDifference());
			Assert.False(Has(51));

			// A new data folder starts from the constructor's 80. Pointing back at the first
			// folder and resetting the bus loads the saved 50.
			Fresh.Start();
			Assert.Equal(80, new CoinManager(80, 50, 60).GetAvailableCoins());
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
			EventBus.ResetInstance();
			Assert.Equal(50, new CoinManager(80, 50, 60).GetAvailableCoins());
		}

		[Fact]
		public void TheFreeCoinsAreClaimableAgainOnlyAfterTheCooldown()
		{
			Fresh.Start();
			CoinManager coins = new CoinManager(100, 50, 60);
			FreeCoinsCooldown daily = coins.GetDailyCooldown();
			Assert.True(daily.CanBeClaimed());
			daily.Claim();
			Assert.Equal(150, coins.GetAvailableCoins());
			Assert.False(daily.CanBeClaimed());
			Assert.False(new FreeCoinsCooldown(50, 60).CanBeClaimed());

			// With the 60-second cooldown, 59 seconds are not enough and the 60th makes the claim
			// available again.
			Fresh.Run(59);
			Assert.False(daily.CanBeClaimed());
			Fresh.Run(1);
			Assert.True(daily.CanBeClaimed());
		}

		[Fact]
		public void ACountdownShowsItsClockPausesAndFinishes()
		{
			Fresh.Start();
			// 125 seconds shows as 2:05. Paused time is not counted. Restarting at 3725 seconds
			// shows 1:02:05 in H:M:S.
			SmarterCountdown countdown = new SmarterCountdown("test") { countToSeconds = 125 };
			countdown.StartCount();
			Assert.Equal("2:05", countdown.GetCurrentStepAsClock("M:S"));
			Fresh.Run(1);
			Assert.Equal("2:04", countdown.GetCurrentStepAsClock("M:S"));

			countdown.PauseCount();
			Fresh.Run(10);
			Assert.Equal(SmarterCountdown.Status.Paused, countdown.CurrentStatus);
			Assert.Equal("2:04", countdown.GetCurrentStepAsClock("M:S"));

			countdown.ResumeCount();
			Fresh.Run(123);
			Assert.Equal("0:01", countdown.GetCurrentStepAsClock("M:S"));
			Assert.Equal(SmarterCountdown.Status.Started, countdown.CurrentStatus);
			Fresh.Run(1);
			Assert.Equal(SmarterCountdown.Status.Finished, countdown.CurrentStatus);
			Assert.Equal("0:00", countdown.GetCurrentStepAsClock("M:S"));

			countdown.countToSeconds = 3725;
			countdown.StartCount();
			Assert.Equal("1:02:05", countdown.GetCurrentStepAsClock("H:M:S"));
		}
	}
}
