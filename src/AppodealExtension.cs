using System;
using UnityEngine;

/// <summary>
/// Appodeal application profile extension.
/// </summary>
/// <seealso cref="AppProfileExtension" />
[Serializable]
public sealed class AppodealExtension : AppProfileExtension
{
    #region Public variables

    /// <summary>
    /// The unique application key.
    /// </summary>
    [HideInInspector] public string AppKey;

    /// <summary>
    /// Use location permissions checker or not.
    /// </summary>
    [HideInInspector] public bool EnableLocationService;

    /// <summary>
    /// A list of networks that should be disabled when we called the method initialize.
    /// <para>Usage: "InMobi,RevMob,MoPub". Use commas to disable multiple networks</para>
    /// <para>https://wiki.appodeal.com/x/WIAg </para>
    /// </summary>
    [HideInInspector] public string DisableNetworks;

    /// <summary>
    /// Allow banners to show.
    /// </summary>
    [HideInInspector] public bool EnableBanner;

    /// <summary>
    /// Set the default animation. Only for Android.
    /// </summary>
    [HideInInspector] public bool EnableBannerAnimation;

    /// <summary>
    /// Activity background: light or dark.
    /// </summary>
    [HideInInspector] public bool EnableBannerBackground;

    #endregion
    /// <summary>
    /// Allow interstitials to show.
    /// </summary>
    [HideInInspector] public bool EnableInterstitial = true;

    /// <summary>
    /// Set auto cache of interstitial ads. If true, when interstitial ad was shown, another one will be requested. Otherwise you should request interstitial ads manually.
    /// </summary>
    [HideInInspector] public bool EnableInterstitialAutoCache = true;

    /// <summary>
    /// Allow rewarded videos to show.
    /// </summary>
    [HideInInspector] public bool EnableRewardedVideo = true;

    /// <summary>
    /// Set auto cache of rewarded videos. If true, when rewarded video was shown, another one will be requested. Otherwise you should request rewarded videos manually.
    /// </summary>
    [HideInInspector] public bool EnableRewardedVideoAutoCache = true;

    /// <summary>
    /// Set auto cache of banner ads. If true, another banner ad will be requested. after a certain period of time. Otherwise you should request banner ads manually.
    /// </summary>
    [HideInInspector] public bool EnableBannerAutoCache = true;

    /// <summary>
    /// Adjust the size of banners for the optimal view.
    /// <para><b>Admob and MoPub</b> support IAB standard banner sizes: 320x50, 728x90, and 300x250.</para>
    /// </summary>
    [HideInInspector] public bool EnableSmartBanners = true;

    /// <summary>
    /// The Appodeal application profile extension can't be disabled.
    /// </summary>
    public override bool CanDisable { get { return false; } }
}
