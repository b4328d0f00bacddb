/*
 * Drives the Appodeal SDK for Hive. Start reads the Appodeal extension of the current AppProfile,
 * registers this component for banner, interstitial and rewarded-video callbacks, applies the
 * profile's settings and initializes the SDK. ShowAd records one pending request in static slots.
 * The SDK callbacks narrow that request through InvokeMqCallback, which only raises a flag, and
 * Update later delivers the caller's callback during a frame of this component. Start must succeed
 * before ShowAd, IsLoaded and Load do anything beyond reporting.
 */
using System;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hive.Ads
{
    public class Appodeal : MonoBehaviourWrapper, IInterstitialAdListener, IBannerAdListener, IRewardedVideoAdListener
    {
        private Appodeal()
        {
        }

        /// <summary>
        /// Created lazily: HiveFoundation must already be started, and the component is fetched by
        /// UNIQUE_NAME. Start passes it as the listener for all three callback kinds.
        /// </summary>
        private static Appodeal Instance
        {
            get
            {
                if (_instance == null)
                {
                    HiveFoundation.AssertStarted();
                    _instance = FoundationBase.GetExtensionComponentInstance<Appodeal>(UNIQUE_NAME);
                }

                return _instance;
            }
        }

        public static bool Started
        {
            get { return _started; }
        }

        /// <summary>
        /// Repeated calls return at once. If any step throws, the exception is logged and _started
        /// stays false, so a later call runs the whole setup again.
        /// </summary>
        public static void Start()
        {
            if (_started)
            {
                return;
            }

            try
            {
                global::AppodealExtension profile = global::AppProfile.Instance.Appodeal;

                global::AppodealAds.Unity.Api.Appodeal.setBannerCallbacks(Instance);
                global::AppodealAds.Unity.Api.Appodeal.setInterstitialCallbacks(Instance);
                global::AppodealAds.Unity.Api.Appodeal.setRewardedVideoCallbacks(Instance);

                // Disable networks
                if (!string.IsNullOrEmpty(profile.DisableNetworks.Trim()))
                {
                    // Empty entries are dropped and each name is trimmed. For example, "InMobi,
                    // ,MoPub" yields "InMobi" and "MoPub", and the blank middle entry is skipped.
                    string[] networks = profile.DisableNetworks.Split(new char[] {','},
                        StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < networks.Length; i++)
                    {
                        var network = networks[i].Trim();
                        if (!string.IsNullOrEmpty(network))
                            global::AppodealAds.Unity.Api.Appodeal.disableNetwork(network);
                    }
                }

                // Disable checking for location permission
                if (!profile.EnableLocationService)
                    global::AppodealAds.Unity.Api.Appodeal.disableLocationPermissionCheck();

                // Bit mask of the formats to initialize; the same flags are used for auto-cache.
                int adTypes = 0;

                // Interstitial
                if (profile.EnableInterstitial)
                {
                    // With interstitial and rewarded video enabled and banner disabled, adTypes
                    // ends up as INTERSTITIAL | REWARDED_VIDEO. Auto-cache is set only for the
                    // formats that are enabled.
                    adTypes |= global::AppodealAds.Unity.Api.Appodeal.INTERSTITIAL;
                    global::AppodealAds.Unity.Api.Appodeal.setAutoCache(global::AppodealAds.Unity.Api.Appodeal.INTERSTITIAL,
                        profile.EnableInterstitialAutoCache);
                }


                // RV
                if (profile.EnableRewardedVideo)
                {
                    adTypes |= global::AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO;
                    global::AppodealAds.Unity.Api.Appodeal.setAutoCache(global::AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO,
                        profile.EnableRewardedVideoAutoCache);
                }

                // Banner
                if (profile.EnableBanner)
                {
                    adTypes |= global::AppodealAds.Unity.Api.Appodeal.BANNER;
                    global::AppodealAds.Unity.Api.Appodeal.setAutoCache(global::AppodealAds.Unity.Api.Appodeal.BANNER,
                        profile.EnableBannerAutoCache);
                    global::AppodealAds.Unity.Api.Appodeal.setSmartBanners(profile.EnableSmartBanners);
                    global::AppodealAds.Unity.Api.Appodeal.setBannerAnimation(profile.EnableBannerAnimation);
                    global::AppodealAds.Unity.Api.Appodeal.setBannerBackground(profile.EnableBannerBackground);
                }

                // Initialization comes after every setting has been applied. _started is set only
                // once initialize returns.
                global::AppodealAds.Unity.Api.Appodeal.initialize(profile.AppKey, adTypes);
                _started = true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Returns true when the started state equals value. Otherwise it throws or returns false.
        /// For example, AssertStarted(false, true) after Start throws with the "after" message.
        /// </summary>
        internal static bool AssertStarted(bool value, bool throwError)
        {
            if (value == _started)
            {
                return true;
            }

            if (throwError)
                throw new InvalidOperationException(_started
                    ? "It's not permitted to call this method after SDK has been started"
                    : "It's not permitted to call this method before SDK has been started");
            return false;
        }

        private void Update()
        {
            if (_invokeMqCallback)
            {
                // The request slots are cleared before invoking, so the callback itself can start
                // a new ShowAd without getting Busy. The flag is cleared last, so an event arriving
                // meanwhile finds no pending request instead of queuing a cleared one.
                var callback = _mqCallback;
                var result = _mqAdResult;
                _mqCallback = null;
                _mqAdResult = null;
                _invokeMqCallback = false;

                // The code and ad type come from the last event that emptied the mask, so the
                // reported type may differ from the mask that was requested.
                result.ResultCode = _mqRespResultCode;
                callback.Invoke(_mqRespAdType, result);
            }
        }

        /// <summary>
        /// Events are ignored when no request is pending or a delivery is already queued. Ok clears
        /// the whole mask, because one shown ad finishes the request, while a failure removes only
        /// that type. Example: for Interstitial | RewardedVideo, a rewarded failure leaves
        /// Interstitial and nothing is queued. An interstitial failure then empties the mask and
        /// queues (Interstitial, FailedToLoad).
        /// </summary>
        private void InvokeMqCallback(AppodealAdType adType, AppodealResultCodes resultCode)
        {
            if (_mqCallback == null || _invokeMqCallback)
            {
                return;
            }

            if (resultCode == AppodealResultCodes.Ok)
            {
                _mqAdTypes = AppodealAdType.None;
            }
            else
            {
                _mqAdTypes &= ~adType;
            }

            if (_mqAdTypes == AppodealAdType.None)
            {
                _mqRespAdType = adType;
                _mqRespResultCode = resultCode;
                _invokeMqCallback = true;
            }
        }

        /// <summary>
        /// This is the key FoundationBase uses to find the single component instance.
        /// </summary>
        private static string UNIQUE_NAME = "HiveAppodeal";
        protected static Appodeal _instance;

        private static bool _started;

        /// <summary>
        /// Supported platform state
        /// </summary>
        public static bool Supported
        {
            get { return true; }
        }

        /// <summary>
        /// Check ads loading state
        /// </summary>
        public static bool IsLoaded(AppodealAdType adType)
        {
            // Before Start this returns false without calling the SDK.
            return Started ? global::AppodealAds.Unity.Api.Appodeal.isLoaded((int) adType) : false;
        }

        /// <summary>
        /// Request ads to be loaded
        /// </summary>
        public static void Load(AppodealAdType adType)
        {
            // Before Start the request is dropped silently.
            if (Started)
            {
                global::AppodealAds.Unity.Api.Appodeal.cache((int) adType);
            }
        }

        /// <summary>
        /// Invoke event when a banner has been shown
        /// </summary>
        public static event Action BannerShown;

        /// <summary>
        /// Invoke event when banner has been cliked or tapped by the user
        /// It won't cause interaction loss
        /// </summary>
        public static event Action BannerClicked;

        /// <summary>
        /// A non-null callback marks a pending ShowAd, and ShowAd answers Busy while it is set.
        /// _mqAdTypes holds the types still able to answer, and _mqAdResult collects Watched and
        /// Clicked.
        /// </summary>
        private static AppodealDelegate _mqCallback;
        private static AppodealAdType _mqAdTypes;
        private static AppodealResult _mqAdResult;
        /// <summary>
        /// This is true between an ad's shown and closed events, so load failures that arrive while
        /// an ad is on screen are ignored.
        /// </summary>
        private static bool _mqAdShow;
        /// <summary>
        /// Set by InvokeMqCallback and consumed by Update, together with the two response fields
        /// below.
        /// </summary>
        private static bool _invokeMqCallback;
        private static AppodealAdType _mqRespAdType;
        private static AppodealResultCodes _mqRespResultCode;

        /// <summary>
        /// Show specific ad type on the screen. If ad is not yet loaded it will return immideately and execute callback with <see cref="AppodealResultCodes.FailedToLoad"/> value
        /// </summary>
        /// <param name="adTypes">You can specify a list of ad types. It'll try to show ads in its priority till all specified ad types fail to load</param>
        /// <param name="callback">Invoke this callback once when one of the specified ad types has been shown</param>
        /// <remarks>The priority list:
        /// 1. Rewarded Video
        /// 2. Interstitial
        /// 3. Banner</remarks>
        public static void ShowAd(AppodealAdType adTypes, AppodealDelegate callback = null)
        {
            // The checks run in a fixed order: NotSupported, Disabled, banner removal,
            // EmptyRequest, Busy, then show. Each early exit calls the callback synchronously and
            // stores nothing.
            if (!Supported)
            {
                if (callback != null)
                {
                    callback(adTypes, new AppodealResult(adTypes, AppodealResultCodes.NotSupported));
                }
                return;
            }

            if (!Started)
            {
                if (callback != null)
                {
                    callback(adTypes, new AppodealResult(adTypes, AppodealResultCodes.Disabled));
                }
                return;
            }

            // Banner | Interstitial becomes Interstitial. Banner alone becomes None and ends with
            // EmptyRequest.
            if ((adTypes & AppodealAdType.Banner) != AppodealAdType.None)
            {
                Debug.LogWarning("DO NOT use ShowAd() method to show banner. Call ShowBanner instead");
                adTypes &= ~AppodealAdType.Banner;
            }

            if (adTypes == AppodealAdType.None)
            {
                Debug.LogWarning("Failed to perform ShowAd() method. The value of adTypes argument should not be empty");
                if (callback != null)
                {
                    callback(adTypes, new AppodealResult(adTypes, AppodealResultCodes.EmptyRequest));
                }

                return;
            }

            // A ShowAd without a callback stores null, so it never blocks a later call, and its
            // events are dropped by InvokeMqCallback.
            if (_mqCallback != null)
            {
                Debug.LogError("Failed to perform ShowAd() method. Previous operation has not been finished yet.");
                if (callback != null)
                {
                    callback(adTypes, new AppodealResult(adTypes, AppodealResultCodes.Busy));
                }

                return;
            }

            // Both calls receive the full mask. The pending slots are filled only when show
            // succeeds, and the result's code is filled in later by Update.
            if (global::AppodealAds.Unity.Api.Appodeal.isLoaded((int) adTypes) &&
                global::AppodealAds.Unity.Api.Appodeal.show((int) adTypes))
            {
                _mqAdTypes = adTypes;
                _mqAdResult = new AppodealResult(adTypes);
                _mqCallback = callback;
            }
            else
            {
                if (callback != null)
                {
                    callback(adTypes, new AppodealResult(adTypes, AppodealResultCodes.FailedToLoad));
                }
            }
        }

        /// <summary>
        /// Show banner ad on the top or bottom of the screen
        /// </summary>
        /// <param name="anchor"></param>
        public static void ShowBanner(AppodealBannerAnchor anchor = AppodealBannerAnchor.Bottom)
        {
            global::AppodealAds.Unity.Api.Appodeal.show((int)anchor);
        }

        /// <summary>
        /// Hide banner if it was shown
        /// </summary>
        public static void HideBanner()
        {
            // The banner is hidden without checking Started.
            global::AppodealAds.Unity.Api.Appodeal.hide((int) AppodealAdType.Banner);
        }

        public void onInterstitialLoaded()
        {
        }

        /// <summary>
        /// Reported only while no ad is being displayed.
        /// </summary>
        public void onInterstitialFailedToLoad()
        {
            if (!_mqAdShow)
            {
                InvokeMqCallback(AppodealAdType.Interstitial, AppodealResultCodes.FailedToLoad);
            }
        }

        public void onInterstitialShown()
        {
            _mqAdShow = true;
        }

        /// <summary>
        /// Without a pending request, the click is not recorded.
        /// </summary>
        public void onInterstitialClicked()
        {
            if (_mqAdResult != null)
            {
                _mqAdResult.Clicked = true;
            }
        }

        /// <summary>
        /// Closing an interstitial counts as watched and reports Ok.
        /// </summary>
        public void onInterstitialClosed()
        {
            _mqAdShow = false;
            if (_mqAdResult != null)
            {
                _mqAdResult.Watched = true;
            }

            InvokeMqCallback(AppodealAdType.Interstitial, AppodealResultCodes.Ok);
        }

        public void onRewardedVideoLoaded()
        {
        }

        public void onRewardedVideoFailedToLoad()
        {
            if (!_mqAdShow)
            {
                InvokeMqCallback(AppodealAdType.RewardedVideo, AppodealResultCodes.FailedToLoad);
            }
        }

        public void onRewardedVideoShown()
        {
            _mqAdShow = true;
        }

        /// <summary>
        /// Watched is set only here for rewarded video, so closing before the video finishes still
        /// reports Ok but leaves Watched false.
        /// </summary>
        public void onRewardedVideoFinished(int amount, string name)
        {
            if (_mqAdResult != null)
            {
                _mqAdResult.Watched = true;
            }
        }

        public void onRewardedVideoClosed()
        {
            _mqAdShow = false;
            InvokeMqCallback(AppodealAdType.RewardedVideo, AppodealResultCodes.Ok);
        }

        /// <summary>
        /// The null check covers the case where nothing has subscribed.
        /// </summary>
        public void onBannerClicked()
        {
            if (BannerClicked != null)
            {
                BannerClicked();
            }
        }

        public void onBannerFailedToLoad()
        {
        }

        public void onBannerLoaded()
        {
        }

        /// <summary>
        /// Like BannerClicked, this is forwarded to subscribers and does not affect any pending
        /// ShowAd request.
        /// </summary>
        public void onBannerShown()
        {
            if (BannerShown != null)
            {
                BannerShown();
            }
        }
    }
}
