// Stand-in of the Appodeal ad SDK's C# side, compiled with the library as Unity compiles plug-ins: a
// plain ad network that loads the enabled ad types and plays its ads on later frames. See README.md.
using System;
using System.Collections.Generic;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded();
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed();
    }

    public interface IAppodealAdsClient
    {
        void getUserSettings();
        void setAge(int age);
        void setGender(int gender);
    }

    public static class AppodealAdsClientFactory
    {
        public static IAppodealAdsClient GetAppodealAdsClient()
        {
            return new AppodealAdsClient();
        }

        private class AppodealAdsClient : IAppodealAdsClient
        {
            public void getUserSettings()
            {
            }

            public void setAge(int age)
            {
                AppodealAds.Unity.Api.Appodeal.UserAge = age;
            }

            public void setGender(int gender)
            {
                AppodealAds.Unity.Api.Appodeal.UserGender = gender;
            }
        }
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 3;
        public const int BANNER = 4;
        public const int BANNER_BOTTOM = 8;
        public const int BANNER_TOP = 16;
        public const int REWARDED_VIDEO = 128;

        /// <summary>
        /// Full-screen types in the order the network shows them.
        /// </summary>
        private static readonly int[] FullScreenTypes = { REWARDED_VIDEO, INTERSTITIAL };

        private static IBannerAdListener _bannerListener;
        private static IInterstitialAdListener _interstitialListener;
        private static IRewardedVideoAdListener _rewardedVideoListener;

        /// <summary>
        /// What the network was given and what it holds, for a test to read.
        /// </summary>
        public static readonly List<string> DisabledNetworks = new List<string>();
        public static readonly Dictionary<int, bool> AutoCache = new Dictionary<int, bool>();
        public static bool LocationPermissionCheck = true;
        public static bool SmartBanners;
        public static bool BannerAnimation;
        public static bool BannerBackground;
        public static string AppKey;
        public static int InitializedTypes;
        public static int LoadedTypes;
        public static int BannerShownAt;
        public static int UserAge;
        public static int UserGender;
        public static int RewardAmount = 1;
        public static string RewardName = "reward";

        /// <summary>
        /// Stand-in controls: what the person does with the ads shown.
        /// </summary>
        public static bool UserClicks;
        public static bool UserClosesVideoEarly;

        public static void setBannerCallbacks(IBannerAdListener listener) { _bannerListener = listener; }
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { _interstitialListener = listener; }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { _rewardedVideoListener = listener; }
        public static void disableNetwork(string network) { DisabledNetworks.Add(network); }
        public static void disableLocationPermissionCheck() { LocationPermissionCheck = false; }
        public static void setAutoCache(int adTypes, bool autoCache) { AutoCache[adTypes] = autoCache; }
        public static void setSmartBanners(bool value) { SmartBanners = value; }
        public static void setBannerAnimation(bool value) { BannerAnimation = value; }
        public static void setBannerBackground(bool value) { BannerBackground = value; }

        public static void initialize(string appKey, int adTypes)
        {
            AppKey = appKey;
            InitializedTypes = adTypes;
            foreach (int type in new[] { INTERSTITIAL, REWARDED_VIDEO, BANNER })
            {
                bool autoCache;
                if (Has(adTypes, type) && (!AutoCache.TryGetValue(type, out autoCache) || autoCache))
                {
                    cache(type);
                }
            }
        }

        /// <summary>
        /// Loads the initialized types among adTypes; each is ready on the next frame.
        /// </summary>
        public static void cache(int adTypes)
        {
            foreach (int type in new[] { INTERSTITIAL, REWARDED_VIDEO, BANNER })
            {
                if (Has(adTypes, type) && Has(InitializedTypes, type))
                {
                    // In this stub each type becomes loaded in an action run on a later frame,
                    // with no request made. Appodeal itself fetches ads from its ad networks, so
                    // loading there takes varying time and can fail.
                    Engine.Post(() =>
                    {
                        LoadedTypes |= type;
                        Raise(type, "Loaded");
                    });
                }
            }
        }

        /// <summary>
        /// True when any of the ad types is loaded.
        /// </summary>
        public static bool isLoaded(int adTypes)
        {
            return Array.Exists(new[] { INTERSTITIAL, REWARDED_VIDEO, BANNER }, type => Has(adTypes, type) && Has(LoadedTypes, type));
        }

        /// <summary>
        /// A banner anchor shows the banner. Otherwise the first loaded type is shown: shown, then
        /// finished for a rewarded video, then closed, a frame apart; the other requested types that
        /// are not loaded fail to load.
        /// </summary>
        public static bool show(int adTypes)
        {
            if (adTypes == BANNER_BOTTOM || adTypes == BANNER_TOP)
            {
                if (!Has(LoadedTypes, BANNER))
                {
                    return false;
                }
                BannerShownAt = adTypes;
                // This stub draws nothing and only raises the listener's events, and hide below
                // only clears BannerShownAt. Appodeal shows a banner on screen at the anchor and
                // removes it when hidden.
                Engine.Post(() =>
                {
                    Raise(BANNER, "Shown");
                    if (UserClicks)
                    {
                        Engine.Post(() => Raise(BANNER, "Clicked"));
                    }
                });
                return true;
            }

            int shown = Array.Find(FullScreenTypes, type => Has(adTypes, type) && Has(LoadedTypes, type));
            if (shown == 0)
            {
                return false;
            }
            foreach (int type in FullScreenTypes)
            {
                if (type != shown && Has(adTypes, type) && !Has(LoadedTypes, type))
                {
                    Engine.Post(() => Raise(type, "FailedToLoad"));
                }
            }
            LoadedTypes &= ~shown;
            Engine.Post(() =>
            {
                Raise(shown, "Shown");
                Engine.Post(() =>
                {
                    if (UserClicks && shown == INTERSTITIAL)
                    {
                        Raise(shown, "Clicked");
                    }
                    if (shown == REWARDED_VIDEO && !UserClosesVideoEarly)
                    {
                        _rewardedVideoListener.onRewardedVideoFinished(RewardAmount, RewardName);
                    }
                    Engine.Post(() =>
                    {
                        Raise(shown, "Closed");
                        bool autoCache;
                        if (!AutoCache.TryGetValue(shown, out autoCache) || autoCache)
                        {
                            cache(shown);
                        }
                    });
                });
            });
            return true;
        }

        public static void hide(int adTypes)
        {
            if (Has(adTypes, BANNER))
            {
                BannerShownAt = 0;
            }
        }

        private static bool Has(int adTypes, int type)
        {
            return (adTypes & type) == type;
        }

        /// <summary>
        /// Calls the listener method of the type's event, such as onInterstitialShown.
        /// </summary>
        private static void Raise(int type, string name)
        {
            object listener = (type == INTERSTITIAL) ? _interstitialListener : (type == REWARDED_VIDEO) ? (object)_rewardedVideoListener : _bannerListener;
            Type listenerType = (type == INTERSTITIAL) ? typeof(IInterstitialAdListener) : (type == REWARDED_VIDEO) ? typeof(IRewardedVideoAdListener) : typeof(IBannerAdListener);
            string prefix = (type == INTERSTITIAL) ? "onInterstitial" : (type == REWARDED_VIDEO) ? "onRewardedVideo" : "onBanner";
            if (listener != null)
            {
                listenerType.GetMethod(prefix + name).Invoke(listener, null);
            }
        }
    }
}
