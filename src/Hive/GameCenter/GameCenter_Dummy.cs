using UnityEngine;
using Hive;

namespace Hive.GameCenter
{
    /// <summary>
    /// Fallback for unsupported platforms. Every operation completes synchronously with
    /// NotSupported, so the sync loop ends at its Supported check.
    /// </summary>
    internal class GameCenter_Dummy : GameCenter
    {


        /// <summary>
        /// It's always 'false'.
        /// </summary>
        protected override bool SupportedImpl
        {
            get { return false; }
        }

        /// <summary>
        /// The log level isn't supported at this platform.
        /// </summary>
        protected override LogLevel LogLevelImpl
        {
            get { return LogLevel.None; }
            set { }
        }

        /// <summary>
        /// It's always 'false'.
        /// </summary>
        protected override bool AuthenticatedImpl
        {
            get { return false; }
        }

        protected override bool ShowsCompletionBannerImpl {
            get { return false; }
            set  { }
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        protected override void StartImpl()
        {
        }

        /// <summary>
        /// Does nothing. Invokes callback: 'GameCenterResultCodes.NotSupported'.
        /// </summary>
        protected override void LoadAchievementsImpl(GcAchievement[] achievements, GameCenterEventHandler callback)
        {
            if (callback != null) {
                callback(this, new GameCenterEventArgs(GameCenterResultCodes.NotSupported));
            }
        }

        /// <summary>
        /// Does nothing. Invokes callback: 'GameCenterResultCodes.NotSupported'.
        /// </summary>
        protected override void SubmitAchievementsImpl(GcAchievement[] achievements, GameCenterEventHandler callback)
        {
            if (callback != null) {
                callback(this, new GameCenterEventArgs(GameCenterResultCodes.NotSupported));
            }
        }

        /// <summary>
        /// Does nothing. Invokes callback: 'GameCenterResultCodes.NotSupported'.
        /// </summary>
        protected override void ShowAchievementsImpl(GameCenterEventHandler callback)
        {
            if (callback != null) {
                callback(this, new GameCenterEventArgs(GameCenterResultCodes.NotSupported));
            }
        }

        /// <summary>
        /// Does nothing. Invokes callback: 'GameCenterResultCodes.NotSupported'.
        /// </summary>
        protected override void LoadLeaderboardsImpl(GcLeaderboard[] leaderboards, GameCenterEventHandler callback)
        {
            if (callback != null) {
                callback(this, new GameCenterEventArgs(GameCenterResultCodes.NotSupported));
            }
        }

        /// <summary>
        /// Does nothing. Invokes callback: 'GameCenterResultCodes.NotSupported'.
        /// </summary>
        protected override void SubmitLeaderboardsImpl(GcLeaderboard[] leaderboards, GameCenterEventHandler callback)
        {
            if (callback != null) {
                callback(this, new GameCenterEventArgs(GameCenterResultCodes.NotSupported));
            }
        }

        /// <summary>
        /// Does nothing. Invokes callback: 'GameCenterResultCodes.NotSupported'.
        /// </summary>
        protected override void ShowLeaderboardsImpl(GameCenterEventHandler callback)
        {
            if (callback != null) {
                callback(this, new GameCenterEventArgs(GameCenterResultCodes.NotSupported));
            }
        }

        /// <summary>
        /// Does nothing. Always empty.
        /// </summary>
        protected override string PlayerNameImpl
        {
            get { return string.Empty; }
        }
    }
}
