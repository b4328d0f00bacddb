/*
 * A Google Play app profile that builds store links from the package id and holds a public key
 * hidden from the inspector.
 */
using System;
using UnityEngine;
using Hive.Application;

/// <summary>
/// This class is for publication in Google Play Store.
/// </summary>
[AppProfileEntry("Google Play")]
public sealed class GooglePlayAppProfile : AndroidAppProfile
{
	[HideInInspector]
	public string EncodedApplicationPublicKey;

	public GooglePlayAppProfile()
	{
	}

	public override string GetApplicationPageUrl(AppUrlType urlType = AppUrlType.PlatformDefault, string storeIdentifier = null)
	{
		// An empty store id falls back to BundleId.
		if (String.IsNullOrEmpty(storeIdentifier))
		{
			storeIdentifier = this.BundleId;
		}

		// AppLink and PlatformDefault give the market: link, which opens the store app; every
		// other type gives the web page.
		if (urlType == AppUrlType.AppLink || urlType == AppUrlType.PlatformDefault)
		{
			return string.Format("market://details?id={0}", storeIdentifier);
		}
		else
		{
			return string.Format("http://play.google.com/store/apps/details?id={0}", storeIdentifier);
		}
	}

	public override string GetApplicationReviewPageUrl(AppUrlType urlType = AppUrlType.PlatformDefault, string storeIdentifier = null)
	{
		// The review link is the same as the app page link.
		return this.GetApplicationPageUrl(urlType, storeIdentifier);
	}
}
