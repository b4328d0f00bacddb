using System;

namespace Hive.InAppPurchases
{
	/// <summary>
	/// This class contains all information about InAppPurchases product.
	/// </summary>
	public class InAppProduct
	{
		/// <summary>
		/// Product identifier
		/// </summary>
		public readonly string Identifier;
		/// <summary>
		/// Product type: consumable or non-consumable
		/// </summary>
		public readonly InAppProductType ProductType;
		/// <summary>
		/// Price with currency symbol
		/// </summary>
		public string FormattedPrice;
		/// <summary>
		/// Price currency code
		/// </summary>
		public string CurrencyCode;
		/// <summary>
		/// Price currency symbol
		/// </summary>
		public string CurrencySymbol;
		/// <summary>
		/// Price
		/// </summary>
		public float Price;
		/// <summary>
		/// Data state
		/// </summary>
		public InAppProductState State;

		/// <summary>
		/// Create instance of InAppProduct class
		/// </summary>
		/// <param name="identifier">Product identifier</param>
		/// <param name="productType">Type (consumable / non-consumable)</param>
		public InAppProduct(string identifier, InAppProductType productType)
		{
			Identifier = identifier;
			ProductType = productType;
		}

		/// <summary>
		/// Reset product data
		/// </summary>
		public void Reset()
		{
			FormattedPrice = null;
			CurrencyCode = null;
			CurrencySymbol = null;
			Price = 0;
			// OutOfDate marks the product as needing fresh data from the store.
			State = InAppProductState.OutOfDate;
		}

		/// <summary>
		/// Returns formatted string
		/// </summary>
		/// <returns>Formatted string</returns>
		public override string ToString()
		{
			return string.Format("InAppProduct: Id = {0} ({1}), FormattedPrice = {2}, Price = {3} CurrencyCode = {4} CurrencySymbol = {5}", Identifier, ProductType.ToString(), FormattedPrice, Price, CurrencyCode, CurrencySymbol);
		}
	}
}
