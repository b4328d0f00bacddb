// The start: does the part of Unity and of a game's start-up script. It fills an app profile as the
// inspector would, starts the foundation and the services, runs frames and prints what comes back.
using System;
using Facebook.Unity;
using Hive;
using Hive.Ads;
using Hive.GameCenter;
using Hive.InAppPurchases;
using Hive.NativeDialogs;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Each step is started in order here, but callbacks and ad events arrive only while Run drives
    /// Engine frames at the end, so every Console line inside a lambda prints during those frames,
    /// not where it is written.
    /// </summary>
    static void Main()
    {
        // The profile is filled and set as AppProfile.Instance before anything reads it, because
        // the store and review page URLs are taken from AppProfile.Instance and the foundation and
        // services are started only after it is set.
        GooglePlayAppProfile profile = new GooglePlayAppProfile
        {
            BundleId = "com.hive.example",
            ProductName = "Hive Example",
            PaidAppID = "",
            EncodedApplicationPublicKey = "",
        };
        profile.Appodeal.AppKey = "example-app-key";
        profile.Appodeal.DisableNetworks = "InMobi, MoPub";
        profile.Appodeal.EnableBanner = true;
        profile.Tapdaq.AppId = "";
        profile.Tapdaq.ClientKey = "";
        Hive.Application.AppProfile.Instance = profile;

        Console.WriteLine("Store page: " + AppProfile.Instance.GetApplicationPageUrl());
        Console.WriteLine("Review page: " + AppProfile.Instance.GetApplicationReviewPageUrl(AppUrlType.Http));

        HiveFoundation.Instance.Start();
        Console.WriteLine("Foundation started: " + HiveFoundation.Instance.Started + ", internal storage: " + HiveFoundation.Instance.InternalStoragePath);
        HiveFoundation.Instance.LogLevel = LogLevel.Warning;
        Console.WriteLine("Foundation log level: " + HiveFoundation.Instance.LogLevel);

        LocalNotifications.Schedule("daily-bonus", "Your daily bonus is waiting", DateTime.Now.AddDays(1));
        Console.WriteLine("Local notifications scheduled: " + LocalNotifications.Count);

        AlertDialog.Show("Welcome", "Ready to play?", AlertDialogButtons.YesNo, result => Console.WriteLine("Alert dialog answered: " + result));
        ShareDialog.Show("I play Hive Example", new Texture2D(64, 64));
        Console.WriteLine("Rate dialog supported: " + RateDialog.Supported + ", Tapdaq supported: " + Tapdaq.Supported);

        // Achievements and leaderboards are added to their collections before GameCenter.Start.
        // After start, they are looked up by the identifier given when they were added and changed
        // locally. The Synchronize callback then reads the result back.
        GameCenter.Achievements.Add(new GcAchievement("com.hive.example.first_win", 0, 1));
        GameCenter.Leaderboards.Add(new Leaderboard("scores/best", "com.hive.example.best"));
        GameCenter.Start();
        GameCenter.Achievements["com.hive.example.first_win"].Value = 1;
        GameCenter.Leaderboards["com.hive.example.best"].Score += 100;
        GameCenter.Synchronize((sender, args) =>
        {
            Console.WriteLine("Game center synchronized: " + args.ResultCode + ", player " + GameCenter.PlayerName + ", best score " + GameCenter.Leaderboards["com.hive.example.best"].RemoteScore);
            // The achievements view is opened from inside the synchronize callback, so it opens
            // only after synchronization has answered.
            GameCenter.ShowAchievements((s, closed) => Console.WriteLine("Achievements view closed: " + closed.ResultCode));
        });

        // InAppPurchases_GooglePlay.OnResult skips answered products whose identifier is not found
        // in Products. The same identifier is therefore both given to the store side and added to
        // Products before Start and the data request.
        org.hive.inapppurchases.googleplay.InAppPurchases.AddProduct("com.hive.example.coins", 0.99m, "USD");
        InAppPurchases.Products.Add(new InAppProduct("com.hive.example.coins", InAppProductType.Consumable));
        InAppPurchases.Start();
        InAppPurchases.RequestProductsData(new[] { "com.hive.example.coins" }, (sender, args) =>
        {
            Console.WriteLine("Product data: " + args.ResultCode + ", " + args.FindProduct("com.hive.example.coins"));
            // Purchase and restore are issued inside the product data callback, so they run only
            // after the product data has been answered and, on success, updated.
            InAppPurchases.PurchaseProduct("com.hive.example.coins", (s, purchase) => Console.WriteLine("Purchase: " + purchase));
            InAppPurchases.RestorePurchases((s, restore) => Console.WriteLine("Restored purchases: " + restore.ResultCode + ", " + restore.Products.Length + " products"));
        });

        Appodeal.Start();
        // The handler only has to be attached before the frames in which the banner is shown run,
        // because the banner's Shown event is raised from an action posted to Engine.
        Appodeal.BannerShown += () => Console.WriteLine("Banner shown");

        // Each Facebook step starts only from the previous step's callback: login, then user data,
        // then the score submission, then the leaders.
        FBHelper.Login(result =>
        {
            Console.WriteLine("Facebook login: " + result);
            FBHelper.LoadUserData(false, loaded =>
            {
                Console.WriteLine("Facebook user: " + loaded.ResultCode + ", " + FBHelper.User.Name + ", picture " + FBHelper.User.Picture.width + "x" + FBHelper.User.Picture.height);
                FBHelper.SubmitUserScore(submitted => FBHelper.LoadLeadersData(leaders => Console.WriteLine("Facebook leaders: " + leaders.ResultCode + ", " + FBHelper.Leaders.Count)));
            });
        });

        // AppodealAds.Unity.Api.Appodeal.cache marks an ad type loaded only in an action posted to
        // Engine. Its show returns false for a type that is not yet loaded, so 30 frames are run
        // before the interstitial and banner are requested.
        Run(1f);
        Appodeal.ShowAd(AppodealAdType.Interstitial, (type, result) => Console.WriteLine("Ad: " + result));
        Appodeal.ShowBanner(AppodealBannerAnchor.Bottom);
        // 90 more frames let the posted shown, clicked and closed events, a frame apart, and the
        // other pending answers reach their callbacks.
        Run(3f);
    }

    /// <summary>
    /// Runs frames of 1/30 s for the given simulated time.
    /// </summary>
    static void Run(float seconds)
    {
        // The bound is a float, so the count rounds up for fractions. For example, seconds = 1
        // gives 30 frames (i < 30f), and 0.51 gives 16 frames, since i = 15 is still below 15.3.
        for (int i = 0; i < seconds * 30; i++)
        {
            Engine.RunFrame(1f / 30);
        }
    }
}
