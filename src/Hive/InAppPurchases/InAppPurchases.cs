using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Hive;

namespace Hive.InAppPurchases
{
	/// <summary>
	/// Class to manage InAppPurchases
	/// </summary>
	public abstract class InAppPurchases : MonoBehaviourWrapper
	{
		private static string UNIQUE_NAME { get { return "HiveInAppPurchases"; } }
		protected static InAppPurchases _instance = null;
		static bool _started = false;

		/// <summary>
		/// Collection of in-app products
		/// </summary>
		public static readonly InAppProductsCollection Products = new InAppProductsCollection();

		/// <summary>
		/// Request data of all products shortly after the plugin is started
		/// </summary>
		public static bool RequestProductsDataOnStartup = false;

		/// <summary>
		/// These lists hold the pending batch of products, identifiers and callbacks that the
		/// delayed request coroutine sends.
		/// </summary>
		static List<InAppProduct> _rpdProducts = new List<InAppProduct>();
		static List<string> _rpdProductIds = new List<string>();
		static List<InAppEventHandler> _rpdCallbacks = new List<InAppEventHandler>();
		static Coroutine _rpdCoroutine = null;
		/// <summary>
		/// Delay in seconds used to gather several requests into a single store request.
		/// </summary>
		static float _rpdPredelay = 0.1f;
	
		/// <summary>
		/// The log level implementation.
		/// </summary>
		/// <value>The log level implementation.</value>
		protected abstract LogLevel LogLevelImpl { get; set; }

		/// <summary>
		/// The supported implementation.
		/// </summary>
		/// <value><c>true</c> if supported implementation; otherwise, <c>false</c>.</value>
		protected abstract bool SupportedImpl { get; }

		/// <summary>
		/// Starts the implementation.
		/// </summary>
		protected abstract void StartImpl ();

		/// <summary>
		/// The can make payment implementation.
		/// </summary>
		/// <value><c>true</c> if can make payment implementation; otherwise, <c>false</c>.</value>
		protected abstract bool CanMakePaymentImpl { get; }

		/// <summary>
		/// Purchases the product implementation.
		/// </summary>
		/// <param name="product">Product.</param>
		/// <param name="callback">Callback.</param>
		protected abstract void PurchaseProductImpl (InAppProduct product, InAppEventHandler callback);

		/// <summary>
		/// Restores the purchases implementation.
		/// </summary>
		/// <param name="callback">Callback.</param>
		protected abstract void RestorePurchasesImpl (InAppEventHandler callback);

		/// <summary>
		/// Requests the products data implementation.
		/// </summary>
		/// <param name="products">Products.</param>
		/// <param name="productIds">Product identifiers.</param>
		/// <param name="callback">Callback.</param>
		protected abstract void RequestProductsDataImpl (InAppProduct[] products, string[] productIds, InAppEventHandler callback);

		/// <summary>
		/// The purchase intentions count implementation.
		/// </summary>
		/// <value>The purchase intentions count implementation.</value>
		protected abstract int PurchaseIntentionsCountImpl { get; }

		/// <summary>
		/// Gets the purchase intentions implementation.
		/// </summary>
		/// <returns>The purchase intentions implementation.</returns>
		protected abstract InAppPurchaseIntention[] GetPurchaseIntentionsImpl ();

		/// <summary>
		/// Processes the purchase intention implementation.
		/// </summary>
		/// <param name="intention">Intention.</param>
		/// <param name="callback">Callback.</param>
		protected abstract void ProcessPurchaseIntentionImpl (InAppPurchaseIntention intention, InAppEventHandler callback);

		/// <summary>
		/// Prevents a default instance of the <see cref="Hive.InAppPurchases.InAppPurchases"/> class from being created.
		/// </summary>
		protected InAppPurchases ()
		{
		}

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		static InAppPurchases Instance
		{
			get
			{
				if (_instance == null)
				{
					HiveFoundation.AssertStarted();
#if UNITY_ANDROID && !UNITY_EDITOR
					_instance = HiveFoundation.GetExtensionComponentInstance<InAppPurchases_GooglePlay> (UNIQUE_NAME);
#else
					_instance = HiveFoundation.GetExtensionComponentInstance<InAppPurchases_Dummy> (UNIQUE_NAME);
#endif
				}
				return _instance;
			}
		}

		/// <summary>
		/// Gets a value indicating whether in-app purchases supported.
		/// </summary>
		/// <value><c>true</c> if in-app purchases supported; otherwise, <c>false</c>.</value>
		public static bool Supported
		{
			get { return Instance.SupportedImpl; }
		}

		/// <summary>
		/// Gets a value indicating whether InAppPurchase plugin is started.
		/// </summary>
		/// <value><c>true</c> if started; otherwise, <c>false</c>.</value>
		public static bool Started
		{
			get { return _started; }
		}

		/// <summary>
		/// Establish connection to the StoreKit (iOS) or Play Market (Android) services.
		/// </summary>
		public static void Start()
		{
			// Repeated calls do nothing once the plugin has started.
			if (_started)
				return;

			try
			{
				Instance.StartImpl();
				// Started is set only if StartImpl does not throw. Exceptions are logged and not
				// rethrown.
				_started = true;

                if (RequestProductsDataOnStartup)
                {
                    HiveFoundation.Instance.StartCoroutine(RequestProductsDataOnStartupCoroutine());
                }
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
		}

		/// <summary>
		/// Assert whether plugin has been started or not
		/// </summary>
		/// <returns><c>true</c>, if conditions are met, <c>false</c> else.</returns>
		/// <param name="value">Value</param>
		/// <param name="throwError">Throw error if conditions are not met</param>
		internal static bool AssertStarted(bool value, bool throwError)
		{
			// Returns true when the started state equals the expected value. Otherwise it either
			// throws or returns false, depending on throwError.
			if (value == _started)
				return true;

			if (throwError)
				throw new InvalidOperationException(
				 _started ? "It is not permitted to call this method after SDK has been started" :
				 "It is not permitted to call this method before SDK has been started");

			return false;
		}

        private static IEnumerator RequestProductsDataOnStartupCoroutine()
        {
            // Waits 2 seconds after start before requesting all products in the collection.
            yield return new WaitForSeconds(2.0f);
            RequestProductsData(InAppPurchases.Products.ToArray(), null);
        }
        

		/// <summary>
		/// Sets or gets current level of the logging.
		/// </summary>
		/// <value>The log level.</value>
		public static LogLevel LogLevel
		{
			get { return Instance.LogLevelImpl; }
			set { Instance.LogLevelImpl = value; }
		}

		/// <summary>
		/// Gets a value indicating whether this user can make a payment.
		/// </summary>
		/// <value><c>true</c> if can make payment; otherwise, <c>false</c>.</value>
		public static bool CanMakePayment
		{
			// Returns false before start instead of throwing.
			get { return AssertStarted(true, false) && Instance.CanMakePaymentImpl; }
		}

		/// <summary>
		/// Restore previously completed purchases.
		/// Raise callback event with products which were restored.
		/// </summary>
		/// <param name="callback">InAppEventHandler callback</param>
		public static void RestorePurchases(InAppEventHandler callback)
		{
			AssertStarted(true, true);
			Instance.RestorePurchasesImpl(callback);
		}

		/// <summary>
		/// Initiate purchase of the product.
		/// Raise callback with singe product in the Products array, which wer purchased.
		/// </summary>
		/// <param name="productIdentifier">Indenfitier of the product to be purchased.</param>
		/// <param name="callback">InAppEventHandler callback</param>
		/// <exception cref="System.InvalidOperationException">If InAppPurchases plugin doesn't start.</exception>
		public static void PurchaseProduct(string productIdentifier, InAppEventHandler callback)
		{
			AssertStarted(true, true);

			// With no callback the purchase is cancelled and nothing is sent to the store.
			if (callback == null)
			{
				Debug.LogWarningFormat ("Purchase of the product with identifier '{0}' is cancelled because callback is null", productIdentifier);
				return;
			}

			if (productIdentifier == null)
			{
				Debug.LogError ("Failed to purchase product because its identifier is null");
				callback.Invoke (Instance, new InAppEventArgs (InAppResultCodes.BadRequestException, "Product idenfigier is null"));
				return;
			}

			InAppProduct product = InAppPurchases.Products.Find(productIdentifier);
			if (product == null)
			{
				Debug.LogErrorFormat("Failed to purchase product with identifier '{0}' because it doesn't exist in in-app products collection", productIdentifier);
				callback.Invoke(Instance, new InAppEventArgs(InAppResultCodes.BadRequestException, "Product doesn't exist in in-app products collection"));
				return;
			}

			if (product.ProductType == InAppProductType.Undefined)
			{
				Debug.LogErrorFormat("Failed to purchase product with identifier '{0}' because its type is not defined", productIdentifier);
				callback.Invoke(Instance, new InAppEventArgs(InAppResultCodes.BadRequestException, "Product type is not defined"));
				return;
			}

			// Payment permission is checked last, after all argument checks have passed.
			if (!Instance.CanMakePaymentImpl)
			{
				Debug.LogWarningFormat("Failed to purchase product with identifier '{0}' because the user is not allowed to make payment", productIdentifier);
				callback.Invoke(Instance, new InAppEventArgs(InAppResultCodes.CannotMakePayment));
                return;
            }

            Instance.PurchaseProductImpl(product, callback);
		}

		/// <summary>
		/// Initiate purchase of the product.
		/// Raise callback with singe product in the Products array, which wer purchased.
		/// </summary>
		/// <param name="product">Product to be purchased.</param>
		/// <param name="callback">InAppEventHandler callback</param>
		/// <exception cref="System.InvalidOperationException">If InAppPurchases plugin doesn't start.</exception>
		public static void PurchaseProduct(InAppProduct product, InAppEventHandler callback)
		{
			if (product == null)
			{
				Debug.LogError("In-app product is null. Failed to purchase.");
				callback.Invoke(Instance, new InAppEventArgs(InAppResultCodes.BadRequestException, "Product is null"));
				return;
			}

			InAppPurchases.PurchaseProduct(product.Identifier, callback);
		}

		/// <summary>
		/// Pre-delay before performing RequestProductsData() (in seconds)
		/// </summary>
		public static float RequestProductsDataPredelay
		{
			get { return _rpdPredelay; }
			// Negative values are clamped to 0. A delay of 0 turns batching off, so requests are
			// sent immediately.
			set { _rpdPredelay = Mathf.Max(0f, value); }
		}

		/// <summary>
		/// Products are de-duplicated by reference. Returns false if the product is already in the
		/// pending batch.
		/// </summary>
		static bool AddProductToCoroutine(InAppProduct product)
		{
			if (_rpdProducts.Contains(product))
				return false;

			_rpdProducts.Add(product);
			_rpdProductIds.Add(product.Identifier);

			return true;
		}

		static void AddCallbackToCoroutine(InAppEventHandler callback)
		{
			if (!_rpdCallbacks.Contains(callback))
				_rpdCallbacks.Add(callback);
		}

		static IEnumerator RequestProductsDataCoroutine()
		{
			yield return new WaitForSeconds(_rpdPredelay);

			// The coroutine handle and lists are cleared before the request is sent. Calls made
			// after this point start a new batch.
			_rpdCoroutine = null;

			InAppProduct[] products = _rpdProducts.ToArray();
			_rpdProducts.Clear();

			string[] productIdentifiers = _rpdProductIds.ToArray();
			_rpdProductIds.Clear();

			// All collected callbacks are combined into one multicast delegate, so each one runs
			// once per batch.
			InAppEventHandler callback = (_rpdCallbacks.Count > 0) ? _rpdCallbacks[0] : null;
			for (int i = 1; i < _rpdCallbacks.Count; i++)
				callback += _rpdCallbacks[i];
			_rpdCallbacks.Clear();

			Instance.RequestProductsDataImpl(products, productIdentifiers, callback);
		}

		/// <summary>
		/// Requests product data with certain identifiers to validate products on client side.
		/// Raise callback with products requested if successfully, founded in App Store /Google Pay and updated.
		/// If reset is true, clears data of products before requesting.
		/// </summary>
		/// <param name="productIdentifiers">Product identifiers.</param>
		/// <param name="reset">If set to <c>true</c> reset.</param>
		/// <param name="callback">An InAppEventHandler callback</param>
		/// <exception cref="System.InvalidOperationException">If InAppPurchases plugin doesn't start.</exception>
		public static void RequestProductsData(string[] productIdentifiers, bool reset, InAppEventHandler callback = null)
		{
			InAppPurchases.AssertStarted(true, true);

			// An empty request completes immediately with Ok.
			if (productIdentifiers == null || productIdentifiers.Length == 0)
			{
				// Return result immediateley because there are no products for request
				if (callback != null)
				{
					InAppEventArgs args = new InAppEventArgs(InAppResultCodes.Ok);
					callback.Invoke(Instance, args);
				}
				return;
			}

			InAppProduct[] products = InAppPurchases.Products.Find(productIdentifiers);
			if (products == null || products.Length == 0)
			{
				if (callback != null)
				{
					Debug.LogError("Failed to request products data. There are no products with specified identifiers in the collection.");
					InAppEventArgs args = new InAppEventArgs(InAppResultCodes.BadRequestException);
					callback.Invoke(Instance, args);
				}
				return;
			}
            else
            {
                // A partial match still proceeds, using only the products that were found.
                if (products.Length != productIdentifiers.Length)
                    Debug.LogWarning("Collection of products doesn't not contain one or more items requested by method RequestProductsData(productIdentifiers)");
            }

			bool delayed = (_rpdPredelay > 0);

			for (int i = 0; i < products.Length; i++)
			{
				InAppProduct product = products[i];

				// Add product to internal collection in case request is delayed
				if (delayed && !AddProductToCoroutine(product))
					continue;

				product.State = InAppProductState.OutOfDate;

				if (reset)
					product.Reset();
			}

			if (delayed)
			{
				// Add callback to internal collection to invoke it when request is performed
				AddCallbackToCoroutine(callback);

				// Run request coroutine
				if (_rpdCoroutine == null)
					_rpdCoroutine = Instance.StartCoroutine(RequestProductsDataCoroutine());
			}
			else
			{
				Instance.RequestProductsDataImpl(products, productIdentifiers, callback);
			}
		}

		/// <summary>
		/// Requests product data with certain identifiers to validate products on client side.
		/// Raise callback with products requested if successfully, founded in App Store /Google Pay and updated.
		/// </summary>
		/// <param name="productIdentifiers">Product identifiers.</param>
		/// <param name="callback">An InAppEventHandler callback</param>
		/// <exception cref="System.InvalidOperationException">If InAppPurchases plugin doesn't start.</exception>
		public static void RequestProductsData(string[] productIdentifiers, InAppEventHandler callback = null)
		{
			InAppPurchases.AssertStarted(true, true);
			InAppPurchases.RequestProductsData(productIdentifiers, false, callback);
		}

		/// <summary>
		/// Requests product data to validate products on client side.
		/// Raise callback with products requested if successfully, founded in App Store /Google Pay and updated.
		/// If reset is true, clears data of products before requesting
		/// </summary>
		/// <param name="products">Array of products.</param>
		/// <param name="reset">If set to <c>true</c>, clear data of products before requesting.</param>
		/// <param name="callback">An InAppEventHandler callback which occur after reading purchases asynchronously.</param>
		public static void RequestProductsData(InAppProduct[] products, bool reset, InAppEventHandler callback = null)
		{
			// Products are reset here, and again downstream when reset is true.
			string[] productIds = null;
			if (products != null)
			{
				productIds = new string[products.Length];
				for (int i = 0; i < products.Length; i++)
				{
					productIds[i] = products[i].Identifier;
					if (reset)
						products[i].Reset();
				}
			}

			InAppPurchases.RequestProductsData(productIds, reset, callback);
		}

		/// <summary>
		/// Requests product data to validate products on client side.
		/// Raise callback with products requested if successfully, founded in App Store /Google Pay and updated.
		/// </summary>
		/// <param name="products">Array of products.</param>
		/// <param name="callback">An InAppEventHandler callback which occur after reading purchases asynchronously.</param>
		public static void RequestProductsData(InAppProduct[] products, InAppEventHandler callback = null)
		{
			InAppPurchases.RequestProductsData(products, false, callback);
		}

		/// <summary>
		/// Gets the count of items in queue of purchase intentions.
		/// </summary>
		/// <value>The purchase intentions count.</value>
		public static int PurchaseIntentionsCount
		{
			get
			{
				if (AssertStarted(true, false))
					return Instance.PurchaseIntentionsCountImpl;
				return 0;
			}
		}

		/// <summary>
		/// Gets items in queue of purchase intentions.
		/// </summary>
		/// <returns>Purchase intentions or <c>null</c>, if queue is empty or plugin doesn't start.</returns>
		public static InAppPurchaseIntention[] GetPurchaseIntentions()
		{
			if (AssertStarted(true, false))
				return Instance.GetPurchaseIntentionsImpl();
			return null;
		}

		/// <summary>
		/// Makes the process out of queue of purchase intentions.
		/// </summary>
		/// <param name="intention">Purchase intention</param>
		/// <param name="callback">Callback</param>
		public static void ProcessPurchaseIntention(InAppPurchaseIntention intention, InAppEventHandler callback)
		{
			// Before start the callback receives ServiceUnavailabe and no exception is thrown.
			if (AssertStarted(true, false))
				Instance.ProcessPurchaseIntentionImpl(intention, callback);
			else if (callback != null)
				callback.Invoke(Instance, new InAppEventArgs(InAppResultCodes.ServiceUnavailabe, "InAppPurchase plugin doesn't start"));
		}
	}// class InAppPurchases

	/// <summary>
	/// Dummy realization which does nothing
	/// </summary>
	sealed class InAppPurchases_Dummy : InAppPurchases
	{
		bool _simulate;

		/// <summary>
		/// Creates an instance of the <see cref="Hive.InAppPurchases.InAppPurchases_Dummy"/> class.
		/// </summary>
		public InAppPurchases_Dummy()
		{
		}

		/// <summary>
		/// The supported implementation.
		/// </summary>
		/// <value><c>true</c> if supported implementation; otherwise, <c>false</c>.</value>
		protected override bool SupportedImpl { get { return false; } }

		/// <summary>
		/// The log level implementation.
		/// </summary>
		/// <value>The log level implementation.</value>
		protected override LogLevel LogLevelImpl
		{
			get { return default(LogLevel); }
			set { }
		}
    
		/// <summary>
		/// Starts the implementation.
		/// </summary>
		protected override void StartImpl()
		{
		}

		/// <summary>
		/// The can make payment implementation.
		/// </summary>
		/// <value><c>true</c> if can make payment implementation; otherwise, <c>false</c>.</value>
		protected override bool CanMakePaymentImpl { get { return true; } }

		/// <summary>
		/// Purchases the product implementation.
		/// </summary>
		/// <param name="product">Product.</param>
		/// <param name="callback">Callback.</param>
		protected override void PurchaseProductImpl(InAppProduct product, InAppEventHandler callback)
		{
			ReturnResult(callback, product);
		}

		/// <summary>
		/// Requests the products data implementation.
		/// </summary>
		/// <param name="products">Products.</param>
		/// <param name="productIds">Product identifiers.</param>
		/// <param name="callback">Callback.</param>
		protected override void RequestProductsDataImpl(InAppProduct[] products,  string[] productIds,  InAppEventHandler callback)
		{
			ReturnResult(callback, products);
		}

		/// <summary>
		/// Restores the purchases implementation.
		/// </summary>
		/// <param name="callback">Callback.</param>
		protected override void RestorePurchasesImpl(InAppEventHandler callback)
		{
			ReturnResult(callback, null);
		}

		/// <summary>
		/// The purchase intentions count implementation.
		/// </summary>
		/// <value>The purchase intentions count implementation.</value>
		protected override int PurchaseIntentionsCountImpl { get { return 0; } }

		/// <summary>
		/// Gets the purchase intentions implementation.
		/// </summary>
		/// <returns>The purchase intentions implementation.</returns>
		protected override InAppPurchaseIntention[] GetPurchaseIntentionsImpl()
		{
			return null;
		}

		/// <summary>
		/// Processes the purchase intention implementation.
		/// </summary>
		/// <param name="intention">Intention.</param>
		/// <param name="callback">Callback.</param>
		protected override void ProcessPurchaseIntentionImpl(InAppPurchaseIntention intention, InAppEventHandler callback)
		{
			ReturnResult(callback, null);
		}

		/// <summary>
		/// Return standartized result to callback
		/// </summary>
		/// <param name="callback">Callback</param>
		/// <param name="products">Products</param>
		void ReturnResult(InAppEventHandler callback, params InAppProduct[] products)
		{
			// With no callback there is no result to deliver.
			if (callback == null)
				return;

			// Every operation in this implementation reports NotSupported.
			InAppEventArgs args = new InAppEventArgs(InAppResultCodes.NotSupported);
			args.Products = products;

			// When simulating, the result is delivered after a random delay of 1 to 5 seconds.
			if (_simulate)
				StartCoroutine(ReturnResultRoutine(UnityEngine.Random.Range(1f, 5f), callback, args));
			else
				callback(this, args);
		}

		/// <summary>
		/// Routine to start callback
		/// </summary>
		/// <param name="delay">Delay before callback</param>
		/// <param name="callback">Callback</param>
		/// <param name="args">Args</param>
		IEnumerator ReturnResultRoutine (float delay, InAppEventHandler callback, InAppEventArgs args)
		{
			yield return new WaitForSeconds(delay);
			callback (this, args);
		}
	}// class InAppPurchases_Dummy
}
