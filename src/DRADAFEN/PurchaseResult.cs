namespace DRADAFEN
{
	/// <summary>
	/// How a purchase ended. skippedFlow is a package that never went to the store (free or
	/// non-store).
	/// </summary>
	public enum PurchaseResult
	{
		success,
		notValid,
		canceled,
		failed,
		skippedFlow
	}
}
