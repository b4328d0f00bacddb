using System;

namespace Hive.InAppPurchases
{
	/// <summary>
	/// This class contain information about result of any InAppPurchases operations
	/// </summary>
	public class InAppEventArgs: EventArgs
	{
		/// <summary>
		/// Result code of operation
		/// </summary>
		public readonly InAppResultCodes ResultCode;
		/// <summary>
		/// Result text message for developer information
		/// </summary>
		public readonly string ResultMessage;
		/// <summary>
		/// Products used in last operation
		/// </summary>
		public InAppProduct[] Products;
		/// <summary>
		/// Purchase receipt
		/// </summary>
		public string Receipt;
		/// <summary>
		/// Receipt signature
		/// </summary>
		public string Signature;

		/// <summary>
		/// Create instance of InAppEventArgs class
		/// </summary>
		/// <param name="result">Result code</param>
		/// <param name="message">Result text message</param>
		public InAppEventArgs(InAppResultCodes result, string message = null)
		{
			ResultCode = result;
			ResultMessage = message;
		}

		/// <summary>
		/// Shows whether operation succeeded.
		/// </summary>
		/// <value><c>true</c> if succeeded; otherwise, <c>false</c>.</value>
		public bool Succeeded
		{
			get
			{
				// An item the user already owns counts as a success.
				return (ResultCode == InAppResultCodes.Ok || ResultCode == InAppResultCodes.ItemAlreadyOwned);
			}
		}

		/// <summary>
		/// Find product with certain identifier in the array.
		/// </summary>
		/// <returns>The product.</returns>
		/// <param name="identifier">Product Identifier</param>
		public InAppProduct FindProduct(string identifier)
		{
			// Returns the first match, or null when no products are attached.
			if (Products == null)
				return null;

			for (int i = 0; i < Products.Length; i++)
				if (Products[i].Identifier == identifier)
					return Products[i];

			return null;
		}

		/// <summary>
		/// Returns formatted string
		/// </summary>
		/// <returns>Formatted string</returns>
		public override string ToString()
		{
			return string.Format("InAppEventArgs: ResultCode = {0}, Message = {1}", ResultCode.ToString(), ResultMessage);
		}
	}
}
