/*
 * App ad type bit flags, result codes and banner anchors, kept as numeric values so they can be
 * combined and compared.
 */
using System;

namespace Hive.Ads
{
    public enum AppodealResultCodes
    {
        Ok,
        NotSupported,
        Disabled,
        Busy,
        EmptyRequest,
        FailedToLoad
    }

    [Flags]
    public enum AppodealAdType
    {
        None = 0,
        /// <summary>
        /// Interstitial sets bits 0 and 1, which makes it 3; Interstitial | Banner is therefore 7.
        /// </summary>
        Interstitial = 1 << 1 | 1 << 0,
        RewardedVideo = 1 << 7,
        Banner = 1 << 2
    }

    public enum AppodealBannerAnchor
    {
        Top = 1 << 4,
        Bottom = 1 << 3,
    }
}
