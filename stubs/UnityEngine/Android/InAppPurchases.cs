// Stand-in of the device's Java side of the in-app purchases plug-in (org.hive.inapppurchases.googleplay):
// a plain store with a product catalogue. Every purchase answers unpaid; only a test's own call may make
// a product's next purchase paid. Answers reach the listener on a later frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace org.hive.inapppurchases.googleplay
{
    public static class Log
    {
        private static int _level;

        public static int getLevel()
        {
            return _level;
        }

        public static void setLevel(int level)
        {
            _level = level;
        }
    }

    public static class InAppPurchases
    {
        private const int RESULT_CODE_OK = 0;
        private const int RESULT_CODE_FAILED = 2;
        private const int RESULT_CODE_ITEM_UNAVAILABLE = 3;
        private const int RESULT_CODE_NOT_CONNECTED = -100;

        private class Product
        {
            public decimal Price;
            public string Currency;
        }

        private class Purchase
        {
            public string ProductId;
            public string Receipt;
            public string Signature;
        }

        private static readonly Dictionary<string, Product> _catalogue = new Dictionary<string, Product>();
        private static readonly HashSet<string> _paidNext = new HashSet<string>();
        private static readonly List<Purchase> _unfinished = new List<Purchase>();
        private static readonly List<Purchase> _owned = new List<Purchase>();
        private static AndroidJavaProxy _listener;
        private static bool _connected;
        private static int _lastRequestId;
        private static int _lastOrder;

        /// <summary>
        /// Stand-in control: the phone's owner has turned payments off.
        /// </summary>
        public static bool PaymentsDisabled;

        /// <summary>
        /// Puts a product on sale.
        /// </summary>
        public static void AddProduct(string productId, decimal price, string currency)
        {
            _catalogue[productId] = new Product { Price = price, Currency = currency };
        }

        /// <summary>
        /// Stand-in control for tests only: the person pays for the next purchase of the product.
        /// </summary>
        public static void PayNextPurchase(string productId)
        {
            _paidNext.Add(productId);
        }

        /// <summary>
        /// Stand-in control for tests only: the person buys and pays for the product on the store's
        /// page; the purchase waits unfinished and is reported to the game.
        /// </summary>
        public static void PurchaseOnStorePage(string productId)
        {
            Purchase purchase = NewPurchase(productId);
            _unfinished.Add(purchase);
            if (_connected)
            {
                ReportUnfinished(purchase);
            }
        }

        public static void setListener(AndroidJavaProxy listener)
        {
            _listener = listener;
        }

        /// <summary>
        /// Connects and reports the purchases that were left unfinished.
        /// </summary>
        public static void start()
        {
            _connected = true;
            _unfinished.ForEach(ReportUnfinished);
        }

        public static bool canMakePayment()
        {
            return _connected && !PaymentsDisabled;
        }

        public static int requestProductsData(string[] productIds)
        {
            List<object> data = new List<object>();
            foreach (string id in productIds)
            {
                Product product;
                if (_catalogue.TryGetValue(id, out product))
                {
                    string symbol = CurrencySymbol(product.Currency);
                    data.Add(new { pId = id, priceMicros = (long)(product.Price * 1000000), cCode = product.Currency, cSymbol = symbol, fPrice = symbol + product.Price.ToString("0.00", CultureInfo.InvariantCulture) });
                }
            }
            return Answer(RESULT_CODE_OK, null, data);
        }

        public static int purchaseProduct(string productId, bool consumable)
        {
            if (!_catalogue.ContainsKey(productId))
            {
                return Answer(RESULT_CODE_ITEM_UNAVAILABLE, "Item is not on sale", null);
            }
            if (!_paidNext.Remove(productId))
            {
                return Answer(RESULT_CODE_FAILED, "Purchase is not paid", null);
            }
            Purchase purchase = NewPurchase(productId);
            if (!consumable)
            {
                _owned.Add(purchase);
            }
            return Answer(RESULT_CODE_OK, null, new List<object> { Data(purchase) });
        }

        /// <summary>
        /// Answers the non-consumables that the store holds as bought.
        /// </summary>
        public static int restorePurchases()
        {
            return Answer(RESULT_CODE_OK, null, _owned.ConvertAll(Data));
        }

        public static int finishPurchase(string receipt, bool consumable)
        {
            Purchase purchase = _unfinished.Find(p => p.Receipt == receipt);
            if (purchase == null)
            {
                return Answer(RESULT_CODE_ITEM_UNAVAILABLE, "Purchase is not pending", null);
            }
            _unfinished.Remove(purchase);
            if (!consumable)
            {
                _owned.Add(purchase);
            }
            return Answer(RESULT_CODE_OK, null, new List<object> { Data(purchase) });
        }

        private static Purchase NewPurchase(string productId)
        {
            string receipt = JsonSerializer.Serialize(new { orderId = "GPA." + (++_lastOrder), productId = productId });
            // The signature is a base64 SHA-256 hash of the receipt made with no key, unlike a
            // Google Play purchase signature, which is an RSA signature that the app checks with
            // its public key.
            string signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(receipt)));
            return new Purchase { ProductId = productId, Receipt = receipt, Signature = signature };
        }

        private static object Data(Purchase purchase)
        {
            return new { pId = purchase.ProductId, receipt = purchase.Receipt, signature = purchase.Signature };
        }

        private static void ReportUnfinished(Purchase purchase)
        {
            string json = JsonSerializer.Serialize(new { data = new[] { Data(purchase) } });
            Engine.Post(() => _listener.Invoke("onPurchaseIntention", new object[] { json }));
        }

        private static int Answer(int resultCode, string message, List<object> data)
        {
            int requestId = ++_lastRequestId;
            if (!_connected)
            {
                resultCode = RESULT_CODE_NOT_CONNECTED;
                data = null;
            }
            string json = JsonSerializer.Serialize(new { rId = requestId, rc = resultCode, msg = message, data = data });
            Engine.Post(() => _listener.Invoke("onResult", new object[] { requestId, json }));
            return requestId;
        }

        private static string CurrencySymbol(string currency)
        {
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                RegionInfo region = new RegionInfo(culture.Name);
                if (region.ISOCurrencySymbol == currency)
                {
                    return region.CurrencySymbol;
                }
            }
            return currency;
        }
    }
}
