using UnityEngine;
using System;

#pragma warning disable 0067

namespace Hive.GameCenter
{
    partial class GameCenter
    {
        /// <summary>
        /// The log level for GameCenter framework.
        /// </summary>
        public static LogLevel LogLevel { get { return Instance.LogLevelImpl; } set { Instance.LogLevelImpl = value; } }

        /// <summary>
        /// If it's 'TRUE' any module will load the remote object only once (in case the corresponding one doesn't exist in the local value).
        /// If it's 'FALSE' any module will load the remote object each time it runs synchronization. 
        /// It might be useful if a user has multiple devices and wants to synchronize his data between them.
        /// </summary>
        public static bool LoadAchievementsOnce { get { return _loadAchievementsOnce; } set { _loadAchievementsOnce = value; } }

        /// <summary>
        /// If it's 'TRUE' any module will load the remote object only once (in case the corresponding one doesn't exist in the local value).
        /// If it's 'FALSE' any module will load the remote object each time it runs synchronization. 
        /// </summary>
        public static bool LoadLeaderboardsOnce { get { return _loadLeaderboardsOnce; } set { _loadLeaderboardsOnce = value; } }

        /// <summary>
        /// Indicates a period in seconds to run automatic synchronization (minimal value: 10 seconds).
        /// </summary>
        public static float AutosyncPeriod
        {
            // Values below 10 are clamped. For example, setting 3 stores 10.
            get { return _autosynchPeriod; }
            set
            {
                if (value < 10f) {
                    value = 10f;
                }
                _autosynchPeriod = value;
            }
        }

        /// <summary>
        /// A flag indicated whether SDK should run automatic synchronization periodically or not.
        /// </summary>
        public static bool EnableAutosync { get { return _enableAutosync; } set { _enableAutosync = value; } }

        /// <summary>
        /// Inticates whether synchronization is in progress or not.
        /// </summary>
        public static bool SyncInProgress { get { return _syncRoutine != null; } }

        /// <summary>
        /// Indicates whether the player is authenticated or not.
        /// </summary>
        public static bool Authenticated { get { return Instance.AuthenticatedImpl; } }

        /// <summary>
        /// The signed-in player's name.
        /// </summary>
        public static string PlayerName { get { return Instance.PlayerNameImpl; } }

        /// <summary>
        /// This option is only applicable for 'iOS' platform.
        /// </summary>
        public static bool ShowsCompletionBanner { get { return Instance.ShowsCompletionBannerImpl; } set { Instance.ShowsCompletionBannerImpl = value; } }



        /// <summary>
        /// A collection of all available GameCenter achievements.
        /// </summary>
        /// <remarks>
        /// Achievements should be modified only before SDK is started (and before any synchronization).
        /// Otherwise it causes InvalidOperationException.
        /// </remarks>
        public static readonly AchievementsCollection Achievements = new AchievementsCollection();

        /// <summary>
        /// A collection of all available GameCenter leaderboards.
        /// </summary>
        /// <remarks>
        /// Leaderboards should be modified only before SDK is started (and before any synchronization).
        /// Otherwise it causes InvalidOperationException.
        /// </remarks>
        public static readonly LeaderboardsCollection Leaderboards = new LeaderboardsCollection();



        /// <summary>
        /// It runs native GameCenter Achievements interface (via pop-up screen).
        /// </summary>
        public static void ShowAchievements(GameCenterEventHandler callback = null)
        {
            AssertStarted(true, true);
            Instance.ShowAchievementsImpl(callback);
        }

        /// <summary>
        /// It runs native GameCenter Leaderboards interface (via pop-up screen).
        /// </summary>
        public static void ShowLeaderboards(GameCenterEventHandler callback = null)
        {
            AssertStarted(true, true);
            Instance.ShowLeaderboardsImpl(callback);
        }

        /// <summary>
        /// It begins manual synchronization.
        /// </summary>
        /// <remarks>
        /// If synchronization is already in progress, calling this method won't affect anything, but the passed callback will be invoked after finish.
        /// </remarks>
        public static void Synchronize(GameCenterEventHandler callback = null)
        {
            Synchronize(0f, callback);
        }

        /// <summary>
        /// It begins manual synchronization.
        /// </summary>
        /// <remarks>
        /// If synchronization is already in progress, calling this method won't affect anything, but the passed callback will be invoked after finish.
        /// </remarks>
        public static void Synchronize(float predelay, GameCenterEventHandler callback = null)
        {
            AssertStarted(true, true);

            AddSyncCallback(callback);
            if (SyncInProgress)
            {
                return;
            }
            // Only one sync coroutine runs at a time. Callbacks added while it runs are combined
            // and all fire when it finishes.
            _syncRoutine = Instance.StartCoroutine(Instance.SyncRoutine(predelay));
        }

    }
}
