/*
 * Tests the application profiles' store URLs and the start of HiveFoundation. Also checked are the
 * values that start sends to the org.hive.foundation classes aliased Device, log level and storage
 * path access, and the Tapdaq and RateDialog wrappers, which do nothing. Profiles come from
 * NewProfile or are built inline and are set through Hive.Application.AppProfile.Instance before
 * the start.
 */
using System;
using Hive;
using Hive.Ads;
using Hive.NativeDialogs;
using Xunit;
using Device = org.hive.foundation;

public class AppProfileTests : HiveTest
{
    [Fact]
    public void GooglePlayPagesUseTheStoreIdOrTheBundleId()
    {
        // As the URLs below show, this profile's bundle id is com.hive.test.
        GooglePlayAppProfile profile = NewProfile();
        Hive.Application.AppProfile.Instance = profile;

        Assert.Same(profile, AppProfile.GooglePlay);
        // With no id given, the default URL uses the bundle id. An explicit id "other" replaces
        // it, while an empty id falls back to the bundle id. The shared files authorities are the
        // bundle id plus ".hive.sharedfilesprovider".
        Assert.Equal("market://details?id=com.hive.test", AppProfile.Instance.GetApplicationPageUrl());
        Assert.Equal("market://details?id=other", profile.GetApplicationPageUrl(AppUrlType.AppLink, "other"));
        Assert.Equal("http://play.google.com/store/apps/details?id=com.hive.test", profile.GetApplicationReviewPageUrl(AppUrlType.Http, ""));
        Assert.Equal("com.hive.test.hive.sharedfilesprovider", profile.GetSharedFilesProviderAuthorities());
        // The Appodeal extension is expected to be impossible to disable, unlike the Game Center
        // one.
        Assert.False(profile.Appodeal.CanDisable);
        Assert.True(profile.GameCenter.CanDisable);
    }

    [Fact]
    public void IosPagesFallBackToTheAppleId()
    {
        IosAppProfile profile = new IosAppProfile { ProductAppleId = "123" };

        // Without another store id, the Http page uses ProductAppleId, and an explicit "9" is used
        // for the review page.
        Assert.Equal("https://itunes.apple.com/app/id123?mt=8", profile.GetApplicationPageUrl(AppUrlType.Http));
        Assert.Equal("https://itunes.apple.com/app/id9?action=write-review", profile.GetApplicationReviewPageUrl(AppUrlType.PlatformDefault, "9"));
    }
}

public class FoundationTests : HiveTest
{
    [Fact]
    public void StartSendsTheAuthoritiesAndStartsTheNativeSide()
    {
        StartFoundation();

        Assert.True(HiveFoundation.Instance.Started);
        Assert.True(Device.Foundation.Started);
        Assert.Equal("com.hive.test.hive.sharedfilesprovider", Device.Foundation.ShareDialogFileProviderAuthorities);
        // No public key was set, so none is sent. AssertStarted must not throw after a successful
        // start.
        Assert.Null(Device.Foundation.EncodedApplicationPublicKey);
        HiveFoundation.AssertStarted();
    }

    [Fact]
    public void StartSendsThePublicKeyWhenOneIsSet()
    {
        GooglePlayAppProfile profile = NewProfile();
        profile.EncodedApplicationPublicKey = "MIIBIjAN";
        Hive.Application.AppProfile.Instance = profile;

        // Start is called directly, so the key must reach the device during Start itself.
        HiveFoundation.Instance.Start();

        Assert.Equal("MIIBIjAN", Device.Foundation.EncodedApplicationPublicKey);
    }

    [Fact]
    public void AFailedStartLeavesTheFoundationStoppedAndCanBeRetried()
    {
        Assert.Throws<InvalidOperationException>(() => HiveFoundation.AssertStarted());

        // Without the setup done by StartFoundation, Start is expected to log an exception and
        // leave Started false. The later StartFoundation succeeds, so a failed start leaves
        // nothing that blocks a retry.
        HiveFoundation.Instance.Start();

        Assert.False(HiveFoundation.Instance.Started);
        Assert.Contains("Exception", Log.ToString());
        StartFoundation();
        Assert.True(HiveFoundation.Instance.Started);
    }

    [Fact]
    public void LogLevelAndStoragePathsComeFromTheNativeSide()
    {
        StartFoundation();

        // The setter sends the enum's int value to the device log, and the getter reads it back
        // from there.
        HiveFoundation.Instance.LogLevel = LogLevel.Warning;

        Assert.Equal((int)LogLevel.Warning, Device.Log.getLevel());
        Assert.Equal(LogLevel.Warning, HiveFoundation.Instance.LogLevel);
        // The internal path is expected to equal the HIVE_INTERNAL_STORAGE environment variable,
        // and the external path must name an existing directory.
        Assert.Equal(Environment.GetEnvironmentVariable("HIVE_INTERNAL_STORAGE"), HiveFoundation.Instance.InternalStoragePath);
        Assert.True(System.IO.Directory.Exists(HiveFoundation.Instance.ExternalStoragePath));
    }

    [Fact]
    public void RateDialogAndTapdaqAreUnsupportedDummies()
    {
        // Even Supported requires a started foundation and throws before it.
        Assert.Throws<InvalidOperationException>(() => RateDialog.Supported);
        StartFoundation();

        Assert.False(Tapdaq.HasInterstitial());
        Tapdaq.ShowInterstitial();
        // Start does mark Tapdaq as started, but it stays unsupported, never has an interstitial,
        // and ignores the log level, which stays None.
        Tapdaq.Start();
        Tapdaq.LogLevel = LogLevel.Verbose;
        RateDialog.Show();

        Assert.False(RateDialog.Supported);
        Assert.False(Tapdaq.Supported);
        Assert.True(Tapdaq.Started);
        Assert.False(Tapdaq.HasInterstitial());
        Assert.Equal(LogLevel.None, Tapdaq.LogLevel);
    }
}
