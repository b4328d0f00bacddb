/*
 * An iOS app profile whose App Store links are built from a numeric Apple id, with display fields
 * hidden from the inspector.
 */
using System;
using UnityEngine;
using Hive;
using Hive.Application;
using Hive.Json;

/// <summary>
/// Support for platform iOS.
/// </summary>
[AppProfileEntry("iOS")]
public sealed class IosAppProfile : AppProfile
{
	[HideInInspector]
	public string ProductDisplayName;

	[HideInInspector]
	public string ProductAppleId;

	[HideInInspector]
	public int BuildNumber;

	[HideInInspector]
	public bool ReceiveMemoryWarnings = true;

	public IosAppProfile()
	{
	}

	public override string GetApplicationPageUrl(AppUrlType urlType, string storeIdentifier = null)
	{
		// urlType is not used. An empty store id falls back to ProductAppleId.
		if (String.IsNullOrEmpty(storeIdentifier))
		{
			storeIdentifier = this.ProductAppleId;
		}

		return string.Format("https://itunes.apple.com/app/id{0}?mt=8", storeIdentifier);
	}

	public override string GetApplicationReviewPageUrl(AppUrlType urlType, string storeIdentifier = null)
	{
		if (String.IsNullOrEmpty(storeIdentifier))
		{
			storeIdentifier = this.ProductAppleId;
		}

		// Uses the same fallback and path as the app page, with the review action added.
		return string.Format("https://itunes.apple.com/app/id{0}?action=write-review", storeIdentifier);
	}
}
