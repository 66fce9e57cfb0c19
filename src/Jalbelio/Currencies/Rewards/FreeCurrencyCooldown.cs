using UnityEngine;
using Jalbelio.Timers;
using Jalbelio.Utils;

namespace Jalbelio.Currencies.Rewards
{
	/// <summary>
	/// A daily free currency: claimable once its timer has finished; a claim starts the cooldown
	/// again. The time of the last claim is kept in PlayerPrefs under lastClaimKey, so a cooldown
	/// goes on across runs; never claimed means claimable.
	/// </summary>
	public abstract class FreeCurrencyCooldown : IFreeCurrencyReward
	{
		private readonly string lastClaimKey;
		private readonly int cooldownSeconds;
		private readonly SmarterCountdown timer;

		protected FreeCurrencyCooldown(string lastClaimKey, int cooldownSeconds)
		{
			this.lastClaimKey = lastClaimKey;
			this.cooldownSeconds = cooldownSeconds;
			timer = new SmarterCountdown(GetType().Name);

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

		/// <summary>
		/// Keeps the claim's time and starts the cooldown again.
		/// </summary>
		protected void StartCooldown()
		{
			PlayerPrefs.SetInt(lastClaimKey, DateTimeUtil.GetUnixTimestamp());
			timer.countToSeconds = cooldownSeconds;
			timer.StartCount();
		}
	}
}
