/*
 * Tests Hive.Ads.Appodeal against the AppodealAds.Unity.Api.Appodeal class, which is aliased
 * Network so that the bare name Appodeal means the Hive wrapper. Each test sets the Appodeal
 * extension of the profile that StartFoundation returns, starts Appodeal, advances frames with
 * Run, and then compares either the settings Network recorded or the answers gathered as strings
 * in _results. Flags on Network such as UserClicks and UserClosesVideoEarly decide how the
 * simulated user reacts to a shown ad.
 */
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using Hive.Ads;
using Xunit;
using Network = AppodealAds.Unity.Api.Appodeal;
using Appodeal = Hive.Ads.Appodeal;

public class AppodealTests : HiveTest
{
    /// <summary>
    /// Answers and events are kept as strings in arrival order, so a test can check both their
    /// content and their order against one array.
    /// </summary>
    private readonly List<string> _results = new List<string>();

    private void Answer(AppodealAdType type, AppodealResult result)
    {
        // For example, an interstitial answered Ok that was both watched and clicked gives
        // "Interstitial Ok watched clicked". A flag that is false adds nothing, so a closed but
        // unwatched video gives just "RewardedVideo Ok".
        _results.Add(type + " " + result.ResultCode + (result.Watched ? " watched" : "") + (result.Clicked ? " clicked" : ""));
    }

    /// <summary>
    /// Rewarded video auto-cache defaults to on. The single Run after Start gives Appodeal the
    /// frame the tests rely on before they make their first request.
    /// </summary>
    private static AppodealExtension StartAppodeal(bool rewardedVideoAutoCache = true)
    {
        AppodealExtension settings = StartFoundation().Appodeal;
        settings.EnableRewardedVideoAutoCache = rewardedVideoAutoCache;
        Appodeal.Start();
        Run();
        return settings;
    }

    [Fact]
    public void StartConfiguresTheNetworkFromTheProfile()
    {
        // Before the foundation has started, IsLoaded is expected to answer false rather than
        // throw.
        Assert.False(Appodeal.IsLoaded(AppodealAdType.Interstitial));
        AppodealExtension settings = StartFoundation().Appodeal;
        settings.AppKey = "key";
        // The blank middle entry is expected to be dropped and the others trimmed, which gives the
        // two names asserted below.
        settings.DisableNetworks = "InMobi, ,MoPub";
        settings.EnableInterstitialAutoCache = false;
        settings.EnableRewardedVideo = false;

        Appodeal.Start();
        Run();

        Assert.True(Appodeal.Started);
        Assert.Equal("key", Network.AppKey);
        Assert.Equal(new[] { "InMobi", "MoPub" }, Network.DisabledNetworks);
        Assert.False(Network.LocationPermissionCheck);
        // With rewarded video disabled, only the interstitial is initialized. Because its
        // auto-cache is off, it becomes loaded only after an explicit Load followed by a frame.
        Assert.Equal(Network.INTERSTITIAL, Network.InitializedTypes);
        Assert.Equal(new Dictionary<int, bool> { { Network.INTERSTITIAL, false } }, Network.AutoCache);
        Assert.False(Network.SmartBanners);
        Assert.False(Appodeal.IsLoaded(AppodealAdType.Interstitial));
        Appodeal.Load(AppodealAdType.Interstitial);
        Run();
        Assert.True(Appodeal.IsLoaded(AppodealAdType.Interstitial));
    }

    [Fact]
    public void AStartThatThrowsCanBeRetried()
    {
        AppodealExtension settings = StartFoundation().Appodeal;
        // A null list of disabled networks makes Start fail. The exception is logged and Started
        // stays false, and a later Start with an empty string succeeds at once, without a frame
        // being run.
        settings.DisableNetworks = null;

        Appodeal.Start();
        Assert.False(Appodeal.Started);
        Assert.Contains("Exception", Log.ToString());

        settings.DisableNetworks = "";
        Appodeal.Start();
        Assert.True(Appodeal.Started);
    }

    [Fact]
    public void BannersShowHideAndRaiseTheirEvents()
    {
        AppodealExtension settings = StartFoundation().Appodeal;
        settings.EnableBanner = true;
        settings.EnableLocationService = true;
        Appodeal.BannerShown += () => _results.Add("banner shown");
        Appodeal.BannerClicked += () => _results.Add("banner clicked");
        // The simulated user clicks whatever is shown, which is what produces the "banner clicked"
        // event after "banner shown".
        Network.UserClicks = true;
        Appodeal.Start();
        Run();

        Appodeal.ShowBanner(AppodealBannerAnchor.Top);
        Run(2);
        Assert.Equal(Network.BANNER_TOP, Network.BannerShownAt);
        // HideBanner takes effect without a frame, so the position has already gone back to 0 on
        // the next line.
        Appodeal.HideBanner();

        Assert.Equal(0, Network.BannerShownAt);
        Assert.Equal(new[] { "banner shown", "banner clicked" }, _results);
        // EnableBanner is expected to switch on smart banners and add BANNER to the initialized
        // types. EnableLocationService is expected to switch on the location permission check.
        Assert.True(Network.SmartBanners);
        Assert.True(Network.LocationPermissionCheck);
        Assert.Equal(Network.INTERSTITIAL | Network.REWARDED_VIDEO | Network.BANNER, Network.InitializedTypes);
    }

    [Fact]
    public void ShowAdAnswersAtOnceWhenNoAdCanBeShown()
    {
        // Before StartFoundation the request is answered Disabled. After the foundation and
        // Appodeal start, a banner request is refused with type None, EmptyRequest and a logged
        // warning, and the first interstitial request is expected to answer FailedToLoad.
        Appodeal.ShowAd(AppodealAdType.Interstitial, Answer);
        StartFoundation();
        Appodeal.Start();

        Appodeal.ShowAd(AppodealAdType.Banner, Answer);
        Appodeal.ShowAd(AppodealAdType.Interstitial, Answer);
        Run();
        // This request's callback ignores its answer, and the request is still open when the
        // rewarded video is asked for, so that one is answered Busy. The list of exactly four
        // answers confirms the empty callback adds nothing.
        Appodeal.ShowAd(AppodealAdType.Interstitial, (type, result) => { });
        Appodeal.ShowAd(AppodealAdType.RewardedVideo, Answer);

        Assert.Equal(new[] { "Interstitial Disabled", "None EmptyRequest", "Interstitial FailedToLoad", "RewardedVideo Busy" }, _results);
        Assert.Contains("DO NOT use ShowAd() method to show banner", Log.ToString());
    }

    [Fact]
    public void AnInterstitialIsWatchedOnceClosedAndClickedWhenClicked()
    {
        StartAppodeal();
        Network.UserClicks = true;

        // Only the interstitial part of a combined request is shown, and the answer names
        // Interstitial alone. No answer exists after two frames and one exists after the third;
        // one more frame after that, auto-cache has loaded the next interstitial.
        Appodeal.ShowAd(AppodealAdType.Interstitial | AppodealAdType.Banner, Answer);
        Run(2);
        Assert.Empty(_results);
        Run();

        Assert.Equal(new[] { "Interstitial Ok watched clicked" }, _results);
        Run();
        Assert.True(Appodeal.IsLoaded(AppodealAdType.Interstitial));
    }

    [Fact]
    public void ARewardedVideoIsWatchedOnlyWhenFinished()
    {
        StartAppodeal();

        Appodeal.ShowAd(AppodealAdType.RewardedVideo, Answer);
        Run(4);
        // The video is closed early, so the second answer is still Ok but lacks "watched".
        Network.UserClosesVideoEarly = true;
        Appodeal.ShowAd(AppodealAdType.RewardedVideo, Answer);
        Run(4);

        Assert.Equal(new[] { "RewardedVideo Ok watched", "RewardedVideo Ok" }, _results);
    }

    [Fact]
    public void WhenOneRequestedTypeFailsTheRequestWaitsForTheOther()
    {
        // With rewarded video auto-cache off, only the interstitial gets loaded. The combined
        // request does not answer after one frame and is expected to end with the interstitial
        // after two more.
        StartAppodeal(rewardedVideoAutoCache: false);

        Appodeal.ShowAd(AppodealAdType.Interstitial | AppodealAdType.RewardedVideo, Answer);
        Run();
        Assert.Empty(_results);
        Run(2);

        Assert.Equal(new[] { "Interstitial Ok watched" }, _results);
    }

    [Fact]
    public void UserSettingsReachTheClient()
    {
        UserSettings settings = new UserSettings();

        // Each setter returns the same instance, so calls chain. Genders reach the client as MALE
        // 2, OTHER 1 and FEMALE 3, and an undefined value makes the setter return null.
        Assert.Same(settings, settings.setAge(30).setGender(UserSettings.Gender.MALE));
        Assert.Equal(30, Network.UserAge);
        Assert.Equal(2, Network.UserGender);
        settings.setGender(UserSettings.Gender.OTHER);
        Assert.Equal(1, Network.UserGender);
        settings.setGender(UserSettings.Gender.FEMALE);
        Assert.Equal(3, Network.UserGender);
        Assert.Null(settings.setGender((UserSettings.Gender)7));
    }
}
