using System;

namespace Hive.Ads
{
    /// <summary>
    /// Outcome passed to the ShowAd callback: the requested types, the result code, and the watched
    /// and clicked flags.
    /// </summary>
    public class AppodealResult
    {
        private AppodealAdType _adTypes;
        private AppodealResultCodes _resultCode;
        private bool _watched;
        private bool _clicked;

        internal AppodealResult()
        {
        }

        internal AppodealResult(AppodealAdType adTypes)
        {
            _adTypes = adTypes;
        }

        /// <summary>
        /// Used for immediate results: only Ok sets Watched, so every early failure reports not
        /// watched.
        /// </summary>
        internal AppodealResult(AppodealAdType adTypes, AppodealResultCodes resultCode)
        {
            _adTypes = adTypes;
            _resultCode = resultCode;
            Watched = _resultCode == AppodealResultCodes.Ok;
        }

        /// <summary>
        /// Types of ads flow.
        /// </summary>
        public AppodealAdType AdTypes
        {
            get { return _adTypes; }
            internal set { _adTypes = value; }
        }

        /// <summary>
        /// Appodeal SDK call result.
        /// </summary>
        public AppodealResultCodes ResultCode
        {
            get { return _resultCode; }
            internal set { _resultCode = value; }
        }

        /// <summary>
        /// Show True If any reward was shown.
        /// </summary>
        public bool Watched
        {
            // When a request completes in Update, only ResultCode is overwritten; Watched keeps
            // what the ad events set.
            get { return _watched; }
            internal set { _watched = value; }
        }

        /// <summary>
        /// Indicates whether the user tapped the ad.
        /// </summary>
        public bool Clicked
        {
            get { return _clicked; }
            internal set { _clicked = value; }
        }

        /// <summary>
        /// Convert AppodealResult into string
        /// </summary>
        public override string ToString()
        {
            return string.Format("AppodealResult: AdTypes = {0}; ResultCode = {1}, Watched = {2}; Clicked = {3}", AdTypes, ResultCode, Watched, Clicked);
        }
    }
}
