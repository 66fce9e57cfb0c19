namespace Jalbelio.Currencies
{
	/// <summary>
	/// What caused a change of a balance.
	/// </summary>
	public enum CurrencyUpdateSource
	{
		StartingAmount,
		Purchase,
		Reward,
		FTUEReward,
		ClearCooldown,
		Conversion
	}
}
