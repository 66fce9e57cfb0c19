using UnityEngine;
using Jalbelio.Events;
using Jalbelio.Timers;
using Jalbelio.Utils;

namespace Jalbelio.Currencies.Rewards
{
	/// <summary>
	/// The daily free coins: claimable once its timer has finished; a claim adds the coins and starts
	/// the cooldown again. The time of the last claim is kept in PlayerPrefs, so a cooldown goes on
	/// across runs; never claimed means claimable.
	/// </summary>
	public class FreeCoinsCooldown : IFreeCurrencyReward
	{
		private const string lastClaimKey = "free_coins_last_claim";

		public int quantityLastClaimed;

		private readonly int quantity;
		private readonly int cooldownSeconds;
		private readonly SmarterCountdown timer = new SmarterCountdown("FreeCoinsCooldown");

		public FreeCoinsCooldown(int quantity, int cooldownSeconds)
		{
			this.quantity = quantity;
			this.cooldownSeconds = cooldownSeconds;

			int remaining = PlayerPrefs.GetInt(lastClaimKey, 0) + cooldownSeconds - DateTimeUtil.GetUnixTimestamp();
			timer.countToSeconds = Mathf.Max(0, remaining);
			timer.StartCount();
		}

		public bool CanBeClaimed()
		{
			return timer.CurrentStatus == SmarterCountdown.Status.Finished;
		}

		public SmarterCountdown GetTimer()
		{
			return timer;
		}

		public void Claim()
		{
			quantityLastClaimed = quantity;
			PlayerPrefs.SetInt(lastClaimKey, DateTimeUtil.GetUnixTimestamp());
			timer.countToSeconds = cooldownSeconds;
			timer.StartCount();

			EventBus.Instance.Publish(new CurrenciesChannel.UpdateCurrencyQuantity<Currency.Coins>(quantity, CurrencyUpdateSource.Reward));
			EventBus.Instance.Publish(new CurrenciesChannel.RewardWasClaimed<FreeCoinsCooldown>(this, null));
		}
	}
}
