namespace DRADAFEN
{
	/// <summary>
	/// A quantity of one currency inside a package; Grant adds it to the user's balance.
	/// </summary>
	public abstract class Product
	{
		protected int quantity;

		public Product( int quantity )
		{
			this.quantity = quantity;
		}

		public int GetQuantity()
		{
			return quantity;
		}

		public abstract void Grant();
	}
}
