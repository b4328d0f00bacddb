namespace Hive.InAppPurchases
{
	/// <summary>
	/// Purchase intention
	/// </summary>
	public class InAppPurchaseIntention
	{
		/// <summary>
		/// Intention identifier
		/// </summary>
		public readonly int Identifier;
		/// <summary>
		/// InAppProduct object
		/// </summary>
		public readonly InAppProduct Product;

		/// <summary>
		/// Creates instance of InAppPurchaseIntention class
		/// </summary>
		/// <param name="identifier">Identifier</param>
		/// <param name="product">Product</param>
		internal InAppPurchaseIntention(int identifier, InAppProduct product)
		{
			// Only created inside the library.
			Identifier = identifier;
			Product = product;
		}

		/// <summary>
		/// Returns formatted string
		/// </summary>
		/// <returns>Formatted string</returns>
		public override string ToString()
		{
			return string.Format("InAppPurchaseIntention. Id: {0}, Product: {1}", Identifier, Product);
		}
	}
}
