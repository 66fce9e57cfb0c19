namespace DRADAFEN
{
	/// <summary>
	/// The offer a package belongs to. none matches every offer when packages are queried.
	/// </summary>
	public enum OfferType
	{
		none,
		sale
	}
}
