using UnityEngine;
using System;
using Hive;



namespace Hive.GameCenter
{
    /// <summary>
    /// Abstract bacis class for platform-dependent GameCenter implementation (in case current platform is supported). 
    /// </summary>
    /// <remarks>
    /// In order to inherit this class you have to:
    /// 1) Add your class into namespace 'Hive.GameCenter';
    /// 2) Name it using pattern: "GameCenter_YourPlatformName";
    /// 3) Implement protected abstract methods and override protected virtual ones;
    /// </remarks>
    public abstract partial class GameCenter : MonoBehaviourWrapper
    {

        private static string UNIQUE_NAME = "HiveGameCenter";
        private static bool _started = false;
        protected static GameCenter _instance = null;

        /// <summary>
        /// It returns static class instance (platform-dependent).
        /// </summary>
        private static GameCenter Instance
        {
            // Created lazily on first use. This requires the foundation to be started and picks
            // the Google Play implementation on the device, the dummy in the editor and elsewhere.
            get 
            {
                if (_instance == null) {
                    HiveFoundation.AssertStarted();
#if UNITY_ANDROID && !UNITY_EDITOR
                    _instance = FoundationBase.GetExtensionComponentInstance<GameCenter_GooglePlay>(UNIQUE_NAME);
#else
                    _instance = FoundationBase.GetExtensionComponentInstance<GameCenter_Dummy>(UNIQUE_NAME);
#endif
                    // Reset on every creation. This setter has no effect on Android.
                    ShowsCompletionBanner = false;
                }
                return _instance; 
            }
        }



        /// <summary>
        /// An event which is sent every time any achievement value is changed by API or by user in native platform GUI (it's also
        /// sent every time any achievement is unlocked).
        /// </summary>
        /// <remarks>
        /// In case an user manually uploads achievements using native platform GUI, achievements changings won't be known till he
        /// restarts the application (that's the limitation of native APIs). 
        /// </remarks>
        public static event AchievementEventHandler AchievementChanged;

        /// <summary>
        /// An event which is sent every time some leaderboard value is changed by API or by user in native platform GUI.
        /// </summary>
        /// <remarks>
        /// In case some user manually uploads leaderboards using native platform GUI, leaderboards changings won't be known till  
        /// he restarts the application (that's the limitation of native APIs). 
        /// </remarks>
        public static event LeaderboardEventHandler LeaderboardChanged;

        /// <summary>
        /// Callback function which will be invoked before any synchronization (just for local updating Achievements and Leaderboards collection).
        /// If the function is called because of Autosync, after-callback argument is 'null'.
        /// </summary>
        public static event GameCenterEventHandler BeforeSync;

        /// <summary>
        /// Callback function which will be invoked after any synchronization (just for local updating Achievements and Leaderboards collection).
        /// If the function is called because of Autosync, after-callback argument is 'null'.
        /// </summary>
        public static event GameCenterEventHandler AfterSync;



        /// <summary>
        /// Indicates whether current platform is supported or not.
        /// </summary>
        public static bool Supported { get { return Instance.SupportedImpl; } }

        /// <summary>
        /// Indicates whether GameCenter service was started or not.
        /// </summary>
        public static bool Started { get { return _started; } }

        /// <summary>
        /// It starts GameCenter service. Any other methods and settings are accessible (it depends on their demands) only after successful start.
        /// </summary>
        public static void Start()
        {
            // Start is idempotent. A second call does nothing, even if the first one failed
            // partway.
            if (_started) {
                return;
            }

            try
            {
                Instance.StartImpl();
                // Set only after StartImpl returns without throwing. A failed start is logged and
                // leaves the service stopped, so Start can be retried.
                _started = true;
            }
            catch (System.Exception ex)
            { 
                Debug.LogException(ex);
            }
        }



        /// <summary>
        /// Checks that the started state equals value. With throwError false it only reports a
        /// mismatch. For example, AssertStarted(false, true) after Start throws, which is how the
        /// collections become read-only.
        /// </summary>
        internal static bool AssertStarted(bool value, bool throwError)
        {
            if (value != _started) {
                if (throwError) {
                    throw new InvalidOperationException(
                        _started ? 
                        "It's not permitted to call this method after SDK has been started" :
                        "It's not permitted to call this method before SDK has been started"
                        );
                }
                return false;
            }
            return true;
        }

        internal static void OnAchievementChanged(GcAchievement achievement, DataSource source)
        {
            // Subscribers run before any sync is scheduled.
            if (AchievementChanged != null) {
                AchievementChanged(achievement, source);
            }

            // A gained achievement triggers a sync after a 0.5 s delay. Synchronize throws if the
            // service has not been started, and it merges with a sync already running.
            if (achievement.Gained) {
                Synchronize(0.5f);
            }
        }

        internal static void OnLeaderboardChanged(GcLeaderboard leaderboard, DataSource source)
        {
            if (LeaderboardChanged != null) {
                LeaderboardChanged(leaderboard, source);
            }
        }



        protected GameCenter()
        {
        }

        protected abstract LogLevel LogLevelImpl { get; set; }
        protected abstract bool SupportedImpl { get; }
        protected abstract void StartImpl();
        protected abstract string PlayerNameImpl { get; }

        protected abstract bool AuthenticatedImpl { get; }
        protected abstract bool ShowsCompletionBannerImpl { get; set; }
        protected abstract void LoadAchievementsImpl(GcAchievement[] achievements, GameCenterEventHandler callback);
        protected abstract void SubmitAchievementsImpl(GcAchievement[] achievements, GameCenterEventHandler callback);
        protected abstract void ShowAchievementsImpl(GameCenterEventHandler callback);
        protected abstract void LoadLeaderboardsImpl(GcLeaderboard[] leaderboards, GameCenterEventHandler callback);
        protected abstract void SubmitLeaderboardsImpl(GcLeaderboard[] leaderboards, GameCenterEventHandler callback);
        protected abstract void ShowLeaderboardsImpl(GameCenterEventHandler callback);
    }
}
