/*
 * Static front for an interstitial ad service: its public static members forward to the abstract
 * Impl members of a lazily created singleton. Interstitial calls do nothing, or return false,
 * until Start has succeeded. Tapdaq_Dummy is the type the instance getter asks for, and it
 * supports nothing.
 */
using System;
using UnityEngine;

namespace Hive.Ads
{
    public abstract class Tapdaq : MonoBehaviourWrapper
    {
        protected static Tapdaq _instance = null;

        private static string UNIQUE_NAME = "HiveTapdaq";// "Hive" + "Tapdaq"

        /// <summary>
        /// Becomes true only after StartImpl returns without throwing, and no code here sets it
        /// back.
        /// </summary>
        private static bool _started = false;
        
        /// <summary>
        /// Calls HiveFoundation.AssertStarted before the first lookup, then caches the Tapdaq_Dummy
        /// component fetched under UNIQUE_NAME.
        /// </summary>
        private static Tapdaq Instance
        {
            get
            {
                if (_instance == null)
                {
                    HiveFoundation.AssertStarted();
                    _instance = FoundationBase.GetExtensionComponentInstance<Tapdaq_Dummy>(UNIQUE_NAME);
                }

                return _instance;
            }
        }
        
        public static bool Supported
        {
            get
            {
                return Instance.SupportedImpl;
            }
        }

        public static bool Started
        {
            get
            {
                return _started;
            }
        }
        

        /// <summary>
        /// Runs StartImpl until it succeeds once; an exception is logged and leaves _started false,
        /// so a later call tries again.
        /// </summary>
        public static void Start()
        {
            if (_started)
                return;

            try
            {
                Instance.StartImpl();
                _started = true;
            }
            catch (Exception e)
            {
                Debug.LogException(e );
            }
        }

        /// <summary>
        /// Returns whether the started flag equals value. On a mismatch it throws only when
        /// throwError is set, with a message chosen by the current state. Example:
        /// AssertStarted(true, false) before Start returns false.
        /// </summary>
        internal static bool AssertStarted(bool value, bool throwError)
        {
            var equal = value == _started;
            
            if (equal || !throwError)
                return equal;

            throw new InvalidOperationException(_started
                ? "It's not permitted to call this method after SDK has been started"
                : "It's not permitted to call this method before SDK has been started");
        }

        protected abstract LogLevel LogLevelImpl { get; set; }

        public static LogLevel LogLevel
        {
            get
            {
                return Instance.LogLevelImpl;
            }

            set
            {
                Instance.LogLevelImpl = value;
            }
        }

        
        protected abstract bool SupportedImpl { get; }

        protected abstract void StartImpl();
       
        #region Interstitials

        protected abstract bool HasInterstitialImpl(string placementTag = null);

        /// <summary>
        /// Before Start succeeds this returns false without touching the instance.
        /// </summary>
        public static bool HasInterstitial(string placementTag = null)
        {
            if (!AssertStarted(true, false))
                return false;

            return Instance.HasInterstitialImpl(placementTag);
        }

        protected abstract void LoadInterstitialImpl(string placementTag = null);

        /// <summary>
        /// Silently skipped until Start has succeeded.
        /// </summary>
        public static void LoadInterstitial(string placementTag = null)
        {
            if (!AssertStarted(true, false))
                return;

            Instance.LoadInterstitialImpl(placementTag);
        }

        protected abstract void ShowInterstitialImpl(string placementTag = null);

        /// <summary>
        /// Like LoadInterstitial, this does nothing before Start has succeeded.
        /// </summary>
        public static void ShowInterstitial(string placementTag = null)
        {
            if (!AssertStarted(true, false))
                return;

            Instance.ShowInterstitialImpl(placementTag);
        }

        #endregion
    }

    /// <summary>
    /// No-op implementation: it reports unsupported, has no interstitials, and ignores log level
    /// changes, so reads always give LogLevel.None.
    /// </summary>
    class Tapdaq_Dummy : Tapdaq
    {
        
        public Tapdaq_Dummy()
        {
            
        }
       

        #region Start

        protected override LogLevel LogLevelImpl
        {
            get { return LogLevel.None; }

            set
            {
               
            }
        }

        
        protected override bool SupportedImpl
        {
            get
            {
                return false;
            }
        }

        protected override void StartImpl()
        {
            
        }

        #endregion

        #region Interstitials

        protected override bool HasInterstitialImpl(string placementTag = null)
        {
            return false;
        }

        protected override void LoadInterstitialImpl(string placementTag = null)
        {
            
        }

        protected override void ShowInterstitialImpl(string placementTag = null)
        {
            
        }

        #endregion
       
    }
}
