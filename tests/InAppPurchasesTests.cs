/*
 * Tests for the in-app purchases facade, run against the Google Play store double imported as
 * Store, in which the tests set prices, queue payments and make purchases on the store page. Each
 * test gets fresh statics from the base class. It then registers products, starts the foundation
 * and the facade, and advances frames with Run, at 0.1 seconds each. Answer records every callback
 * in arrival order, so each index in the assertions is one answer. Products can only change before
 * InAppPurchases.Start, so every set-up adds them first.
 */
using System;
using System.Collections.Generic;
using Hive;
using Hive.InAppPurchases;
using Xunit;
using Store = org.hive.inapppurchases.googleplay.InAppPurchases;

public class InAppPurchasesTests : HiveTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this list and the two products start fresh
    /// each time.
    /// </summary>
    private readonly List<InAppEventArgs> _answers = new List<InAppEventArgs>();
    private readonly InAppProduct _coins = new InAppProduct("coins", InAppProductType.Consumable);
    private readonly InAppProduct _premium = new InAppProduct("premium", InAppProductType.NonConsumable);

    /// <summary>
    /// One handler serves every request, so an index into _answers shows the order in which answers
    /// arrived, not the order of the calls.
    /// </summary>
    private void Answer(object sender, InAppEventArgs args)
    {
        _answers.Add(args);
    }

    /// <summary>
    /// The store double needs a price and currency for each id. Products are added before Start,
    /// which locks the collection.
    /// </summary>
    private void StartStore()
    {
        Store.AddProduct("coins", 0.99m, "USD");
        Store.AddProduct("premium", 4.5m, "EUR");
        InAppPurchases.Products.Add(_coins);
        InAppPurchases.Products.Add(_premium);
        StartFoundation();
        InAppPurchases.Start();
    }

    [Fact]
    public void ProductsChangeOnlyBeforeStart()
    {
        InAppPurchases.Products.Add(_coins);
        InAppPurchases.Products.Add(_premium);
        InAppPurchases.Products.Add(new InAppProduct("gems", InAppProductType.Consumable));

        // A second product with an id already present is refused even when its type differs.
        Assert.Throws<InvalidOperationException>(() => InAppPurchases.Products.Add(new InAppProduct("coins", InAppProductType.NonConsumable)));
        Assert.Throws<NullReferenceException>(() => InAppPurchases.Products.Add(null));
        // Find returns products in the order of the requested ids and skips ids it doesn't hold.
        Assert.Equal(new[] { _premium, _coins }, InAppPurchases.Products.Find(new[] { "premium", "unknown", "coins" }));
        _coins.FormattedPrice = "$1";
        _coins.State = InAppProductState.Updated;
        // Clears the cached price and marks the product OutOfDate; an unknown id is ignored.
        InAppPurchases.Products.ResetProducts(new[] { "coins", "unknown" });
        Assert.Null(_coins.FormattedPrice);
        Assert.Equal(InAppProductState.OutOfDate, _coins.State);
        // Matches on id alone, since this instance's type Undefined differs from the stored
        // Consumable.
        Assert.True(InAppPurchases.Products.Remove(new InAppProduct("gems", InAppProductType.Undefined)));
        Assert.False(InAppPurchases.Products.Remove("gems"));
        // After gems is removed the list is coins, premium, so removing index 0 leaves premium
        // first.
        InAppPurchases.Products.RemoveAt(0);
        Assert.Same(_premium, InAppPurchases.Products[0]);

        StartFoundation();
        InAppPurchases.Start();
        Assert.Throws<InvalidOperationException>(() => InAppPurchases.Products.Add(_coins));
        Assert.Throws<InvalidOperationException>(() => InAppPurchases.Products.Clear());
    }

    [Fact]
    public void StartRequestsEveryProductsDataTwoSecondsLater()
    {
        InAppPurchases.RequestProductsDataOnStartup = true;
        Assert.False(InAppPurchases.CanMakePayment);
        StartStore();
        // A second Start call after StartStore must leave the assertions below unaffected.
        InAppPurchases.Start();
        InAppPurchases.LogLevel = LogLevel.Error;

        Assert.True(InAppPurchases.Started);
        Assert.True(InAppPurchases.Supported);
        Assert.True(InAppPurchases.CanMakePayment);
        Assert.Equal(LogLevel.Error, InAppPurchases.LogLevel);
        // After 15 frames, 1.5 seconds have passed and the startup request hasn't been answered.
        // After 30 frames, or 3.0 seconds, it has.
        Run(15);
        Assert.Equal(InAppProductState.OutOfDate, _coins.State);
        Run(15);
        Assert.Equal(InAppProductState.Updated, _coins.State);
        Assert.Equal("$0.99", _coins.FormattedPrice);
        // The price is set as the decimal 0.99 and read back as the float 0.99.
        Assert.Equal(0.99f, _coins.Price);
        Assert.Equal("USD", _coins.CurrencyCode);
        Assert.Equal("€", _premium.CurrencySymbol);
    }

    [Fact]
    public void ProductsDataRequestsAreCheckedBeforeTheStoreIsAsked()
    {
        StartStore();

        InAppPurchases.RequestProductsData(new string[0], Answer);
        InAppPurchases.RequestProductsData(new[] { "unknown" }, Answer);
        InAppPurchases.RequestProductsData(new[] { "unknown", "coins" }, Answer);

        // An empty list and a list of only unknown ids are answered at once. A list with at least
        // one known id waits for the store and is answered only with known products.
        Assert.Equal(new[] { InAppResultCodes.Ok, InAppResultCodes.BadRequestException }, _answers.ConvertAll(a => a.ResultCode));
        Assert.Contains("doesn't not contain one or more items", Log.ToString());
        Run(5);
        Assert.Equal(InAppResultCodes.Ok, _answers[2].ResultCode);
        Assert.Equal(new[] { _coins }, _answers[2].Products);
    }

    [Fact]
    public void RequestsWithinThePredelayAreSentAsOne()
    {
        StartStore();
        _coins.FormattedPrice = "old";

        // The true argument drops the cached data at once, which is why FormattedPrice is already
        // null before any frame runs.
        InAppPurchases.RequestProductsData(new[] { "coins" }, true, Answer);
        InAppPurchases.RequestProductsData(new[] { _premium }, (sender, args) => Answer(sender, args));
        Assert.Null(_coins.FormattedPrice);
        Run(5);

        Assert.Equal(2, _answers.Count);
        Assert.Equal(new[] { _coins, _premium }, _answers[0].Products);
        // Both requests fell inside the predelay, so one store call answers both with the same
        // args, holding coins then premium.
        Assert.Same(_answers[0], _answers[1]);

        InAppPurchases.RequestProductsDataPredelay = -1f;
        InAppPurchases.RequestProductsData(new[] { "premium" }, Answer);
        Run();
        // A negative predelay is stored as zero, so one frame is enough for the answer.
        Assert.Equal(0f, InAppPurchases.RequestProductsDataPredelay);
        Assert.Equal(new[] { _premium }, _answers[2].Products);
    }

    [Fact]
    public void APurchaseIsCheckedThenAnsweredUnpaidByTheStore()
    {
        Assert.Throws<InvalidOperationException>(() => InAppPurchases.PurchaseProduct("coins", Answer));
        InAppPurchases.Products.Add(new InAppProduct("untyped", InAppProductType.Undefined));
        StartStore();

        // With no callback the request is only logged and gives no answer, so the first four
        // answers below come from the next four calls.
        InAppPurchases.PurchaseProduct("coins", null);
        InAppPurchases.PurchaseProduct((string)null, Answer);
        InAppPurchases.PurchaseProduct((InAppProduct)null, Answer);
        InAppPurchases.PurchaseProduct("unknown", Answer);
        InAppPurchases.PurchaseProduct("untyped", Answer);
        Store.PaymentsDisabled = true;
        InAppPurchases.PurchaseProduct("coins", Answer);
        Store.PaymentsDisabled = false;
        InAppPurchases.PurchaseProduct("coins", Answer);
        Run();

        Assert.Contains("cancelled because callback is null", Log.ToString());
        Assert.Equal(new[] { "Product idenfigier is null", "Product is null", "Product doesn't exist in in-app products collection", "Product type is not defined" },
            _answers.GetRange(0, 4).ConvertAll(a => a.ResultMessage));
        Assert.Equal(InAppResultCodes.CannotMakePayment, _answers[4].ResultCode);
        // With payments enabled but no payment queued, the store answers Failed with no products.
        Assert.Equal(InAppResultCodes.Failed, _answers[5].ResultCode);
        Assert.False(_answers[5].Succeeded);
        Assert.Empty(_answers[5].Products);
    }

    [Fact]
    public void APaidPurchaseSucceedsWithItsReceiptAndIsRestored()
    {
        StartStore();
        InAppPurchases.RestorePurchases(Answer);
        Store.PayNextPurchase("premium");
        Store.PayNextPurchase("coins");

        // One payment is queued for premium and one for coins. The second premium purchase finds
        // none and fails.
        InAppPurchases.PurchaseProduct(_premium, Answer);
        InAppPurchases.PurchaseProduct(_coins, Answer);
        InAppPurchases.PurchaseProduct(_premium, Answer);
        Run();
        InAppPurchases.RestorePurchases(Answer);
        Run();

        Assert.Empty(_answers[0].Products);
        Assert.Equal(InAppResultCodes.Ok, _answers[1].ResultCode);
        Assert.Equal(new[] { _premium }, _answers[1].Products);
        Assert.Contains("\"productId\":\"premium\"", _answers[1].Receipt);
        Assert.False(string.IsNullOrEmpty(_answers[1].Signature));
        Assert.True(_answers[2].Succeeded);
        Assert.Equal(InAppResultCodes.Failed, _answers[3].ResultCode);
        // The restore lists premium and not coins.
        Assert.Equal(new[] { _premium }, _answers[4].Products);
    }

    [Fact]
    public void PurchasesTheGameDidNotStartWaitAsIntentions()
    {
        StartFoundation();
        InAppPurchases.ProcessPurchaseIntention(null, Answer);
        // Before the facade starts, an intention is answered ServiceUnavailabe, and the intention
        // queries report zero and null.
        Assert.Equal(InAppResultCodes.ServiceUnavailabe, _answers[0].ResultCode);
        Assert.Equal(0, InAppPurchases.PurchaseIntentionsCount);
        Assert.Null(InAppPurchases.GetPurchaseIntentions());
        // A store-page purchase made before Start becomes an intention once the store is started
        // and a frame has run.
        Store.PurchaseOnStorePage("premium");
        StartStore();
        Run();
        Store.PurchaseOnStorePage("coins");
        Store.PurchaseOnStorePage("unknown");
        Run();

        Assert.Equal(2, InAppPurchases.PurchaseIntentionsCount);
        // An id that isn't a registered product stays in the store and is only logged, so two
        // intentions remain.
        Assert.Contains("'unknown' is left in the store", Log.ToString());
        InAppPurchaseIntention[] intentions = InAppPurchases.GetPurchaseIntentions();
        Assert.Equal(new[] { _premium, _coins }, Array.ConvertAll(intentions, i => i.Product));
        // The first call removes the intention at once, so the repeat is rejected with
        // BadRequestException before the first call's Ok arrives after the frame.
        InAppPurchases.ProcessPurchaseIntention(intentions[0], Answer);
        InAppPurchases.ProcessPurchaseIntention(intentions[0], Answer);
        Run();
        InAppPurchases.RestorePurchases(Answer);
        Run();

        Assert.Equal(1, InAppPurchases.PurchaseIntentionsCount);
        Assert.Equal(InAppResultCodes.BadRequestException, _answers[1].ResultCode);
        Assert.Equal(InAppResultCodes.Ok, _answers[2].ResultCode);
        Assert.Equal(new[] { _premium }, _answers[2].Products);
        Assert.NotNull(_answers[2].Receipt);
        Assert.Equal(new[] { _premium }, _answers[3].Products);
    }
}
