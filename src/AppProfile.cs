using System;
using Hive.Application;
using UnityEngine;

/// <summary>
/// Application profile.
/// <para>Extension of Hive.Application.AppProfile that only introduces several platform specific properties (see below).</para>
/// <para>Should be inherited further by platform specific application profiles.</para>
/// </summary>
/// <seealso cref="Hive.Application.AppProfile" />
public abstract class AppProfile : Hive.Application.AppProfile
{
    /// <summary>
    /// True if the app is a free version of the appplication, false otherwise.
    /// </summary>
    public bool IsFree;

    /// <summary>
    /// Contains paid version identifier.
    /// </summary>
    public string PaidAppID;

    #region Extensions

    /// <summary>
    /// Appodeal extension.
    /// </summary>
    [SerializeField, AppProfileFilter(ProfileType = typeof(IosAppProfile)), AppProfileFilter(ProfileType = typeof(AndroidAppProfile))]
    private AppodealExtension _appodeal = new AppodealExtension();

    /// <summary>
    /// Facebook extension.
    /// </summary>
    [SerializeField, AppProfileFilter(ProfileType = typeof(IosAppProfile)), AppProfileFilter(ProfileType = typeof(AndroidAppProfile))]
    private FacebookExtension _facebook = new FacebookExtension();

    /// <summary>
    /// GameAnalytics extension.
    /// </summary>
    [SerializeField, AppProfileFilter(ProfileType = typeof(IosAppProfile)), AppProfileFilter(ProfileType = typeof(AndroidAppProfile))]
    private GameAnalyticsExtension _gameAnalytics = new GameAnalyticsExtension();

    /// <summary>
    /// GameCenter extension.
    /// </summary>
    [SerializeField, AppProfileFilter(ProfileType = typeof(IosAppProfile)), AppProfileFilter(ProfileType = typeof(GooglePlayAppProfile))]
    private GameCenterExtension _gameCenter = new GameCenterExtension();

    /// <summary>
    /// IMessage extension.
    /// </summary>
    [SerializeField, AppProfileFilter(ProfileType = typeof(IosAppProfile))]
    private IMessageExtension _imessage = new IMessageExtension();

    /// <summary>
    /// InAppPurchases extension.
    /// </summary>
    [SerializeField, AppProfileFilter(ProfileType = typeof(IosAppProfile)), AppProfileFilter(ProfileType = typeof(GooglePlayAppProfile))]
    private InAppPurchasesExtension _inAppPurchases = new InAppPurchasesExtension();

    /// <summary>
    /// Tapdaq extension.
    /// </summary>
    [SerializeField, AppProfileFilter(ProfileType = typeof(IosAppProfile))]
    private TapdaqExtension _tapdaq = new TapdaqExtension();
    #endregion
    #region Extension properties

    /// <summary>
    /// Gets the Appodeal extension.
    /// </summary>
    /// <value>The Appodeal extension.</value>
    public AppodealExtension Appodeal { get { return _appodeal; } }

    /// <summary>
    /// Gets the Facebook extension.
    /// </summary>
    /// <value>The Facebook extension.</value>
    public FacebookExtension Facebook { get { return _facebook; } }

    #endregion
    #region Static properties

    /// <summary>
    /// Gets the instance of application profile, depending on the specific platform, that is currently selected.
    /// </summary>
    /// <value>The instance.</value>
    public static new AppProfile Instance { get { return (AppProfile) Hive.Application.AppProfile.Instance; } }

    /// <summary>
    /// Gets the instance of the application profile that is an instance of
    /// <see cref="AndroidAppProfile" /> class.
    /// </summary>
    /// <value>The android application profile.</value>
    public static AndroidAppProfile Android { get { return (AndroidAppProfile) Hive.Application.AppProfile.Instance; } }

    /// <summary>
    /// Gets the instance of the application profile that is an instance of
    /// <see cref="GooglePlayAppProfile" /> class.
    /// </summary>
    /// <value>The google play application profile.</value>
    public static GooglePlayAppProfile GooglePlay { get { return (GooglePlayAppProfile) Hive.Application.AppProfile.Instance; } }

    /// <summary>
    /// Gets the instance of the application profile that is an instance of
    /// <see cref="IosAppProfile" /> class.
    /// </summary>
    /// <value>The ios application profile.</value>
    public static IosAppProfile Ios { get { return (IosAppProfile) Hive.Application.AppProfile.Instance; } }

    /// <summary>
    /// Gets the instance of the application profile that is an instance of
    /// <see cref="WindowsStandaloneAppProfile" /> class.
    /// </summary>
    /// <value>The windows standalone application profile.</value>
    public static WindowsStandaloneAppProfile WindowsStandalone { get { return (WindowsStandaloneAppProfile) Hive.Application.AppProfile.Instance; } }

    #endregion
    #region Overridable URL properties

    /// <summary>
    /// Gets the application page URL.
    /// </summary>
    /// <param name="urlType">Type of the URL.</param>
    /// <param name="storeIdentifier">The store identifier.</param>
    /// <returns>the application page URL.</returns>
    public virtual string GetApplicationPageUrl(AppUrlType urlType = AppUrlType.PlatformDefault, String storeIdentifier = null)
    {
        // Base profile has no store page; platform profiles override this, and callers must handle
        // a null result.
        return null;
    }

    /// <summary>
    /// Gets the application review page URL.
    /// </summary>
    /// <param name="urlType">Type of the URL.</param>
    /// <param name="storeIdentifier">The store identifier.</param>
    /// <returns>the application review page URL.</returns>
    public virtual string GetApplicationReviewPageUrl(AppUrlType urlType = AppUrlType.PlatformDefault, String storeIdentifier = null)
    {
        // Null here means no review page for this profile; callers must check before opening it.
        return null;
    }

    #endregion

    /// <summary>
    /// Gets the game analytics extension.
    /// </summary>
    /// <value>The game analytics extension.</value>
    public GameAnalyticsExtension GameAnalytics { get { return _gameAnalytics; } }

    /// <summary>
    /// Gets the game center extension.
    /// </summary>
    /// <value>The game center extension.</value>
    public GameCenterExtension GameCenter { get { return _gameCenter; } }

    /// <summary>
    /// Gets the iMessage extension.
    /// </summary>
    /// <value>The IMessage extension.</value>
    public IMessageExtension IMessageExtension { get { return _imessage; } }

    /// <summary>
    /// Gets the in application purchases extension.
    /// </summary>
    /// <value>The InAppPurchases extension.</value>
    public InAppPurchasesExtension InAppPurchases { get { return _inAppPurchases; } }

    /// <summary>
    /// Gets the tapdaq extension.
    /// </summary>
    /// <value>The tapdaq extension.</value>
    public TapdaqExtension Tapdaq { get { return _tapdaq; } }
}
