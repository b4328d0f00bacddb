using System;
using System.Collections.Generic;

namespace Hive.InAppPurchases
{
	/// <summary>
	/// Class represent a collection of InAppProduct
	/// </summary>
	public class InAppProductsCollection
	{
		/// <summary>
		/// Internal products collection
		/// </summary>
		List<InAppProduct> _products = new List<InAppProduct> ();

		/// <summary>
		/// Gets the number of items in collection.
		/// </summary>
		/// <value>The count.</value>
		public int Count
		{
			get
			{
				return _products.Count;
			}
		}

		/// <summary>
		/// Determines if certain product presents in the collection
		/// </summary>
		/// <returns><c>true</c> if product presents in the collection, <c>false</c> otherwise</returns>
		/// <param name="product">Product</param>
		public bool Contains(InAppProduct product)
		{
			if (product == null)
				return false;
			return Contains(product.Identifier);
		}

		/// <summary>
		/// Determines if certain product presents in the collection
		/// </summary>
		/// <returns><c>true</c> if product presents in the collection, <c>false</c> otherwise</returns>
		/// <param name="productIdentifier">Product identifier</param>
		public bool Contains(string productIdentifier)
		{
			for (int i = 0; i < _products.Count; i++)
				if (_products[i].Identifier == productIdentifier)
					return true;

			return false;
		}

		/// <summary>
		/// Returns index of the product in the collection.
		/// </summary>
		/// <returns>The index of product or -1 if the product doesn't exist in the collection</returns>
		/// <param name="product">Product</param>
		public int IndexOf(InAppProduct product)
		{
			// Products are matched by identifier, not by reference.
			if (product == null)
				return -1;
			return IndexOf(product.Identifier);
		}

		/// <summary>
		/// Returns index of the product with certain identifier in the collection.
		/// </summary>
		/// <returns>The index of product or -1 if the product doesn't exist in the collection</returns>
		/// <param name="productIdentifier">Product identifier</param>
		public int IndexOf(string productIdentifier)
		{
			for (int i = 0; i < _products.Count; i++)
				if (_products[i].Identifier == productIdentifier)
					return i;

			return -1;
		}

		/// <summary>
		/// Returns product object by its identifier
		/// </summary>
		/// <returns>The product or null if the product doesn't exist in the collection</returns>
		/// <param name="productIdentifier">Product identifier</param>
		public InAppProduct Find(string productIdentifier)
		{
			int index = IndexOf(productIdentifier);
			return (index >= 0) ? _products[index] : null;
		}

		/// <summary>
		/// Returns collection of products by its identifiers
		/// </summary>
		/// <returns>The products</returns>
		/// <param name="productIdentifiers">Product identifiers</param>
		public InAppProduct[] Find(string[] productIdentifiers)
		{
			// Unknown identifiers are skipped. The result keeps the request order and may be
			// shorter than the request.
			List<InAppProduct> list = new List<InAppProduct>();

			if (productIdentifiers != null)
			{
				for (int i = 0; i < productIdentifiers.Length; i++)
				{
					int index = IndexOf(productIdentifiers[i]);
					if (index >= 0)
						list.Add(_products[index]);
				}
			}

			return list.ToArray();
		}

		/// <summary>
		/// Adds product to the collection
		/// </summary>
		/// <param name="product">Product</param>
		public void Add(InAppProduct product)
		{
			// The collection can only be changed before the plugin starts.
			InAppPurchases.AssertStarted(false, true);

			if (product == null)
				throw new NullReferenceException("Failed to add product. Argument is null.");

			// Identifiers are unique within the collection.
			if (Contains(product.Identifier))
				throw new InvalidOperationException("Failed to add product '" + product.Identifier + "'. It's already exists in the collection.");

			_products.Add(product);
		}

		/// <summary>
		/// Removes product
		/// </summary>
		/// <returns><c>true</c> if this instance remove the specified product; otherwise, <c>false</c>.</returns>
		/// <param name="product">Product</param>
		public bool Remove(InAppProduct product)
		{
			InAppPurchases.AssertStarted(false, true);

			if (product == null)
				throw new NullReferenceException("Failed to remove product. Argument is null.");

			int index = IndexOf(product);
			if (index < 0)
				return false;

			_products.RemoveAt(index);
			return true;
		}

		/// <summary>
		/// Remove product with the certain identifier
		/// </summary>
		/// <returns><c>true</c> if this instance remove specified productIdentifier; otherwise, <c>false</c>, wichn collection doesn't contain the product.</returns>
		/// <param name="productIdentifier">Product identifier</param>
		public bool Remove(string productIdentifier)
		{
			InAppPurchases.AssertStarted(false, true);

			int index = IndexOf(productIdentifier);
			if (index < 0)
				return false;

			_products.RemoveAt(index);
			return true;
		}

		/// <summary>
		/// Remove product at the specified index
		/// </summary>
		/// <param name="index">Index</param>
		public void RemoveAt(int index)
		{
			InAppPurchases.AssertStarted(false, true);

			// Throws when the index is out of range.
			_products.RemoveAt(index);
		}

		/// <summary>
		/// Clear all products
		/// </summary>
		public void Clear()
		{
			InAppPurchases.AssertStarted(false, true);
			_products.Clear();
		}

		/// <summary>
		/// Product at index
		/// </summary>
		/// <param name="index">Index</param>
		public InAppProduct this[int index]
		{
			get { return _products[index]; }
		}

		/// <summary>
		/// Reset data of the products with specified identifiers
		/// </summary>
		/// <param name="productIdentifiers">Product identifiers</param>
		public void ResetProducts(string[] productIdentifiers)
		{
			// A null array is ignored, and unknown identifiers are skipped.
			if (productIdentifiers == null)
				return;

			for (int i = 0; i < productIdentifiers.Length; i++)
			{
				InAppProduct product = Find(productIdentifiers[i]);
				if (product != null)
					product.Reset();
			}
		}

		/// <summary>
		/// Convert collection to array
		/// </summary>
		/// <returns>The array</returns>
		public InAppProduct[] ToArray()
		{
			return _products.ToArray();
		}
	}
}
