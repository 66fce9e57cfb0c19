using Jalbelio.Events;
using DRADAFEN;

namespace Jalbelio.Currencies.Rewards
{
	/// <summary>
	/// The daily free magic, as reported by CurrenciesChannel.RewardWasClaimed.
	/// </summary>
	public class FreeMagicCooldown : FreeCurrencyCooldown
	{
		public FreeMagicCooldown(int cooldownSeconds) : base("free_magic_last_claim", cooldownSeconds)
		{
		}

		/// <summary>
		/// The package taken holds the magic; this starts the cooldown and reports the claim.
		/// </summary>
		public void Claim(CurrencyPackage package)
		{
			StartCooldown();
			EventBus.Instance.Publish(new CurrenciesChannel.RewardWasClaimed<FreeMagicCooldown>(this, package));
		}
	}
}
