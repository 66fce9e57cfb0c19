using UnityEngine;
using Jalbelio.Events;
using Jalbelio.Timers;
using Jalbelio.Utils;
using DRADAFEN;

namespace Jalbelio.Currencies.Rewards
{
	/// <summary>
	/// The daily free magic, as reported by CurrenciesChannel.RewardWasClaimed: claimable once its
	/// timer has finished; a claim starts the cooldown again. The time of the last claim is kept in
	/// PlayerPrefs, so a cooldown goes on across runs; never claimed means claimable.
	/// </summary>
	public class FreeMagicCooldown : IFreeCurrencyReward
	{
		private const string lastClaimKey = "free_magic_last_claim";

		private readonly int cooldownSeconds;
		private readonly SmarterCountdown timer = new SmarterCountdown("FreeMagicCooldown");

		public FreeMagicCooldown(int cooldownSeconds)
		{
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

		/// <summary>
		/// The package taken holds the magic; this starts the cooldown and reports the claim.
		/// </summary>
		public void Claim(CurrencyPackage package)
		{
			PlayerPrefs.SetInt(lastClaimKey, DateTimeUtil.GetUnixTimestamp());
			timer.countToSeconds = cooldownSeconds;
			timer.StartCount();

			EventBus.Instance.Publish(new CurrenciesChannel.RewardWasClaimed<FreeMagicCooldown>(this, package));
		}
	}
}
