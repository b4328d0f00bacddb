using System.Collections.Generic;
using UnityEngine;
using Hive.Json;

namespace Hive.InAppPurchases
{
	/// <summary>
	/// InAppPurchases for Google Play. Calls go to the Java billing side, which returns a request id
	/// and later answers the listener with JSON: request id, result code, message and data.
	/// </summary>
	sealed class InAppPurchases_GooglePlay : InAppPurchases
	{
		private const string JSON_KEY_RESULT_CODE = "rc";
		private const string JSON_KEY_MESSAGE = "msg";
		private const string JSON_KEY_DATA = "data";
		private const string JSON_KEY_PRODUCT_ID = "pId";
		private const string JSON_KEY_FORMATTED_PRICE = "fPrice";
		private const string JSON_KEY_PRICE_MICROS = "priceMicros";
		private const string JSON_KEY_CURRENCY_CODE = "cCode";
		private const string JSON_KEY_CURRENCY_SYMBOL = "cSymbol";
		private const string JSON_KEY_RECEIPT = "receipt";
		private const string JSON_KEY_SIGNATURE = "signature";

		private const int RESULT_CODE_OK = 0;
		private const int RESULT_CODE_CANCELLED = 1;
		private const int RESULT_CODE_FAILED = 2;
		private const int RESULT_CODE_ITEM_UNAVAILABLE = 3;
		private const int RESULT_CODE_ITEM_ALREADY_OWNED = 4;
		private const int RESULT_CODE_NOT_CONNECTED = -100;

		private AndroidJavaClass _nativeClass;

		/// <summary>
		/// Callbacks of the pending native calls by request id.
		/// </summary>
		private Dictionary<int, InAppEventHandler> _requests = new Dictionary<int, InAppEventHandler>();

		/// <summary>
		/// The queue of purchase intentions, each with the receipt that finishes it.
		/// </summary>
		private List<KeyValuePair<InAppPurchaseIntention, string>> _intentions = new List<KeyValuePair<InAppPurchaseIntention, string>>();
		private int _lastIntentionId;

		/// <summary>
		/// Receives the answers from Java; the method names match the Java interface.
		/// </summary>
		private class InAppPurchasesListener : AndroidJavaProxy
		{
			private readonly InAppPurchases_GooglePlay _owner;

			public InAppPurchasesListener(InAppPurchases_GooglePlay owner) : base("org.hive.inapppurchases.googleplay.InAppPurchasesListener")
			{
				_owner = owner;
			}

			public void onResult(int reqId, string json)
			{
				_owner.OnResult(reqId, json);
			}

			public void onPurchaseIntention(string json)
			{
				_owner.OnPurchaseIntention(json);
			}
		}

		protected override LogLevel LogLevelImpl
		{
			get
			{
				using (AndroidJavaClass java = new AndroidJavaClass("org.hive.inapppurchases.googleplay.Log")) {
					return (LogLevel)java.CallStatic<int>("getLevel");
				}
			}
			set
			{
				using (AndroidJavaClass java = new AndroidJavaClass("org.hive.inapppurchases.googleplay.Log")) {
					java.CallStatic("setLevel", (int)value);
				}
			}
		}

		protected override bool SupportedImpl { get { return true; } }

		protected override void StartImpl()
		{
			_nativeClass = new AndroidJavaClass("org.hive.inapppurchases.googleplay.InAppPurchases");
			// The listener is set before start, which reports the purchases left unfinished.
			_nativeClass.CallStatic("setListener", new InAppPurchasesListener(this));
			_nativeClass.CallStatic("start");
		}

		protected override bool CanMakePaymentImpl { get { return _nativeClass.CallStatic<bool>("canMakePayment"); } }

		protected override void PurchaseProductImpl(InAppProduct product, InAppEventHandler callback)
		{
			bool consumable = (product.ProductType == InAppProductType.Consumable);
			_requests.Add(_nativeClass.CallStatic<int>("purchaseProduct", product.Identifier, consumable), callback);
		}

		protected override void RestorePurchasesImpl(InAppEventHandler callback)
		{
			_requests.Add(_nativeClass.CallStatic<int>("restorePurchases"), callback);
		}

		protected override void RequestProductsDataImpl(InAppProduct[] products, string[] productIds, InAppEventHandler callback)
		{
			_requests.Add(_nativeClass.CallStatic<int>("requestProductsData", new object[] { productIds }), callback);
		}

		protected override int PurchaseIntentionsCountImpl { get { return _intentions.Count; } }

		protected override InAppPurchaseIntention[] GetPurchaseIntentionsImpl()
		{
			// Null when the queue is empty.
			if (_intentions.Count == 0)
				return null;

			return _intentions.ConvertAll(item => item.Key).ToArray();
		}

		protected override void ProcessPurchaseIntentionImpl(InAppPurchaseIntention intention, InAppEventHandler callback)
		{
			int index = _intentions.FindIndex(item => item.Key == intention);
			if (index < 0)
			{
				if (callback != null)
					callback(this, new InAppEventArgs(InAppResultCodes.BadRequestException, "Purchase intention is not in the queue"));
				return;
			}

			string receipt = _intentions[index].Value;
			_intentions.RemoveAt(index);
			bool consumable = (intention.Product.ProductType == InAppProductType.Consumable);
			_requests.Add(_nativeClass.CallStatic<int>("finishPurchase", receipt, consumable), callback);
		}

		/// <summary>
		/// Maps native result codes onto the public enum; unknown codes become UnknownException.
		/// </summary>
		private static InAppResultCodes GetResultCode(int nativeResultCode)
		{
			switch (nativeResultCode)
			{
				case RESULT_CODE_OK:
					return InAppResultCodes.Ok;
				case RESULT_CODE_CANCELLED:
					return InAppResultCodes.Cancelled;
				case RESULT_CODE_FAILED:
					return InAppResultCodes.Failed;
				case RESULT_CODE_ITEM_UNAVAILABLE:
					return InAppResultCodes.ItemUnavailable;
				case RESULT_CODE_ITEM_ALREADY_OWNED:
					return InAppResultCodes.ItemAlreadyOwned;
				case RESULT_CODE_NOT_CONNECTED:
					return InAppResultCodes.ServiceUnavailabe;
				default:
					return InAppResultCodes.UnknownException;
			}
		}

		/// <summary>
		/// Answers of every request. On success each product of the data that is in the collection
		/// is passed on: with store data (price) it is updated, with a purchase its receipt and
		/// signature go into the event args.
		/// </summary>
		private void OnResult(int reqId, string message)
		{
			InAppEventHandler callback;
			if (!_requests.TryGetValue(reqId, out callback))
				return;
			_requests.Remove(reqId);

			JsonNode json = JsonNode.ParseJsonString(message);
			InAppEventArgs args = new InAppEventArgs(GetResultCode(json.OptInt32(JSON_KEY_RESULT_CODE, RESULT_CODE_FAILED)), json.OptString(JSON_KEY_MESSAGE));
			List<InAppProduct> products = new List<InAppProduct>();
			JsonArray data = json.GetArray(JSON_KEY_DATA);
			for (int i = 0; args.Succeeded && data != null && i < data.Count; i++)
			{
				InAppProduct product = Products.Find(data[i].OptString(JSON_KEY_PRODUCT_ID));
				if (product == null)
					continue;

				if (data[i][JSON_KEY_FORMATTED_PRICE] != null)
				{
					product.FormattedPrice = data[i].OptString(JSON_KEY_FORMATTED_PRICE);
					product.CurrencyCode = data[i].OptString(JSON_KEY_CURRENCY_CODE);
					product.CurrencySymbol = data[i].OptString(JSON_KEY_CURRENCY_SYMBOL);
					product.Price = data[i].OptInt64(JSON_KEY_PRICE_MICROS) / 1000000f;
					product.State = InAppProductState.Updated;
				}

				args.Receipt = data[i].OptString(JSON_KEY_RECEIPT, args.Receipt);
				args.Signature = data[i].OptString(JSON_KEY_SIGNATURE, args.Signature);
				products.Add(product);
			}
			args.Products = products.ToArray();

			if (callback != null)
				callback(this, args);
		}

		/// <summary>
		/// A purchase that the game did not start (made on the store's page, or left unfinished in
		/// an earlier run) waits in the queue until ProcessPurchaseIntention finishes it.
		/// </summary>
		private void OnPurchaseIntention(string message)
		{
			JsonArray data = JsonNode.ParseJsonString(message).GetArray(JSON_KEY_DATA);
			for (int i = 0; i < data.Count; i++)
			{
				string productId = data[i].OptString(JSON_KEY_PRODUCT_ID);
				InAppProduct product = Products.Find(productId);
				if (product == null)
				{
					Debug.LogWarningFormat("Purchase of the product with identifier '{0}' is left in the store because it doesn't exist in in-app products collection", productId);
					continue;
				}

				InAppPurchaseIntention intention = new InAppPurchaseIntention(++_lastIntentionId, product);
				_intentions.Add(new KeyValuePair<InAppPurchaseIntention, string>(intention, data[i].OptString(JSON_KEY_RECEIPT)));
			}
		}
	}
}
