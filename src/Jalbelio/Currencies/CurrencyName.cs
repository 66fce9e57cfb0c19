namespace Jalbelio.Currencies
{
	/// <summary>
	/// The currencies by name, for the events and packages that hold no currency type.
	/// </summary>
	public enum CurrencyName
	{
		Coins,
		Magic,
		Diamonds,
		PiggyBank,
		TournamentWithoutCooldown
	}
}
