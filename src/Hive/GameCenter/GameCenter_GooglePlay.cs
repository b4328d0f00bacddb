/*
 * Android implementation of GameCenter that forwards each operation to static methods of a Java
 * class through Unity's JNI bridge. StartImpl creates the class handle and registers a
 * GameCenterListener proxy. The Java side answers asynchronous calls through that listener, whose
 * methods route to OnClosedNativeView, UpdateAchievements or UpdateLeaderboards. Load and submit
 * calls return a request id that AddRequest pairs with the caller's callback. Responses write
 * remote scores into the shared Achievements and Leaderboards collections before that callback
 * runs.
 */
using UnityEngine;
using Hive;
using Hive.Json;

#pragma warning disable 0219

namespace Hive.GameCenter
{
    internal partial class GameCenter_GooglePlay : GameCenter
    {
        protected override bool SupportedImpl { get { return true; } }

        #region Log level

        /// <summary>
        /// Each access creates and disposes a Java class handle. The level crosses the bridge as a
        /// plain int cast, so LogLevel values must line up with the Java levels.
        /// </summary>
        protected override LogLevel LogLevelImpl
        {
            get 
            {
                using (AndroidJavaClass java = new AndroidJavaClass("org.hive.gamecenter.googleplay.Log")) {
                    return (LogLevel)java.CallStatic<int>("getLevel");
                }
            }
            set 
            {
                using (AndroidJavaClass java = new AndroidJavaClass("org.hive.gamecenter.googleplay.Log")) {
                    java.CallStatic("setLevel", (int)value);
                }
            }
        }

        #endregion

        #region Start

        /// <summary>
        /// Assigned by StartImpl. Every member here except SignOut uses it without a null check, so
        /// they need StartImpl to have run first.
        /// </summary>
        private static AndroidJavaClass _nativeClass = null;

        /// <summary>
        /// Java calls reach these methods by name through AndroidJavaProxy, so their names and
        /// parameter types must match the Java listener interface.
        /// </summary>
        private class GameCenterListener : AndroidJavaProxy
        {
            public GameCenterListener() : base("org.hive.gamecenter.googleplay.GameCenterListener") 
            {
            }

            /// <summary>
            /// Ignored. SyncRoutine polls AuthenticatedImpl instead of reacting to this.
            /// </summary>
            public void onConnectionStateChanged(int resultCode)
            {
            }
            /// <summary>
            /// Both view-closed events go to OnClosedNativeView, which answers whichever callback
            /// sits in the single view slot.
            /// </summary>
            public void onClosedAchievementsView(int reqId, int resultCode)
            {
                OnClosedNativeView(reqId, resultCode);
            }
            public void onClosedLeaderboardsView(int reqId, int resultCode)
            {
                OnClosedNativeView(reqId, resultCode);
            }
            /// <summary>
            /// Load and submit results share one parser per kind, because both responses carry
            /// current values under the data key.
            /// </summary>
            public void onLoadAchievementsResult(int reqId, string json)
            {
                UpdateAchievements(reqId, json);
            }
            public void onSubmitAchievementsResult(int reqId, string json)
            {
                UpdateAchievements(reqId, json);
            }
            public void onLoadLeaderboardsResult(int reqId, string json)
            {
                UpdateLeaderboards(reqId, json);
            }
            public void onSubmitLeaderboardsResult(int reqId, string json)
            {
                UpdateLeaderboards(reqId, json);
            }
        }

        /// <summary>
        /// Order matters: the class handle first, then the listener, then start. If any step
        /// throws, GameCenter.Start logs the exception and leaves the service unstarted, so it can
        /// be retried.
        /// </summary>
        protected override void StartImpl()
        {
            _nativeClass = new AndroidJavaClass("org.hive.gamecenter.googleplay.GameCenter");
            _nativeClass.CallStatic("setListener", new GameCenterListener());
            _nativeClass.CallStatic("start");
        }

        /// <summary>
        /// Does nothing before StartImpl has created the class handle.
        /// </summary>
        public void SignOut()
        {
            if (_nativeClass != null)
            {
                _nativeClass.CallStatic("signOut");
            }
        }

        #endregion

        /// <summary>
        /// Queried synchronously on every access. SyncRoutine calls it every 5 s while waiting for
        /// sign-in.
        /// </summary>
        protected override bool AuthenticatedImpl { get { return _nativeClass.CallStatic<bool>("isConnected"); } }

        protected override string PlayerNameImpl { get { return _nativeClass.CallStatic<string>("getPlayerNickname");  } }

        #region Banner (does nothing)

        protected override bool ShowsCompletionBannerImpl
        {
            get { return true; }
            set { }
        }

        #endregion

        #region Native view

        /// <summary>
        /// Only one native view can be open at a time, across achievements and leaderboards alike.
        /// A second request gets Busy at once, and the first keeps the slot. A null callback stores
        /// null, so the slot stays empty and the next show request is not rejected.
        /// </summary>
        protected override void ShowAchievementsImpl(GameCenterEventHandler callback)
        {
            if (_showViewCallback != null) {
                if (callback != null) {
                    callback(this, new GameCenterEventArgs(GameCenterResultCodes.Busy));
                }
                return;
            }
            _showViewCallback = callback;
            _nativeClass.CallStatic<int>("showAchievements");
        }

        protected override void ShowLeaderboardsImpl(GameCenterEventHandler callback)
        {
            if (_showViewCallback != null) {
                if (callback != null) {
                    callback(this, new GameCenterEventArgs(GameCenterResultCodes.Busy));
                }
                return;
            }
            _showViewCallback = callback;
            _nativeClass.CallStatic<int>("showLeaderboards");
        }



        /// <summary>
        /// The slot is cleared before invoking, so the callback can open another view.
        /// </summary>
        private static void OnClosedNativeView(int requestId, int resultCode)
        {
            if (_showViewCallback != null)
            {
                GameCenterEventHandler callback = _showViewCallback;
                _showViewCallback = null;
                callback(_instance, new GameCenterEventArgs(GetResultCode(resultCode)));
            }
        }

        #endregion

        #region Achievements

        /// <summary>
        /// The achievements argument is not passed to Java. UpdateAchievements matches the returned
        /// ids against the collection and ignores any it does not contain.
        /// </summary>
        protected override void LoadAchievementsImpl(GcAchievement[] achievements, GameCenterEventHandler callback)
        {
            int reqId = _nativeClass.CallStatic<int>("loadAchievements");
            AddRequest(reqId, callback);
        }

        /// <summary>
        /// Builds parallel arrays. For example, achievements a (score 3) and b (score 1) become ids
        /// {a, b} and values {3, 1}.
        /// </summary>
        protected override void SubmitAchievementsImpl(GcAchievement[] achievements, GameCenterEventHandler callback)
        {
            int len = achievements.Length;
            string[] ids = new string[len];
            int[] values = new int[len];
            for (int i = 0; i < len; i++)
            {
                ids[i] = achievements[i].Identifier;
                values[i] = achievements[i].Score;
            }
            int reqId = _nativeClass.CallStatic<int>("submitAchievements", ids, values);
            AddRequest(reqId, callback);
        }

        /// <summary>
        /// Scores are applied only when the result succeeded, and entries with an empty id are
        /// skipped. They are written before the callback, so SyncRoutine's submission step sees the
        /// remote values. The callback runs even on failure.
        /// </summary>
        private static void UpdateAchievements(int requestId, string message)
        {
            JsonNode json;
            Request req;
            if (!ParseResponse(message, out json, out req)) {
                return;
            }
            GameCenterEventArgs args = CreateEventArgs(json);
            JsonArray data = json.GetArray(JSON_KEY_DATA);
            if (args.Succeeded && data != null) {
                for (int i = 0; i < data.Count; i++) {
                    string identifier = data[i].OptString(JSON_KEY_OBJECT_ID);
                    if (string.IsNullOrEmpty(identifier)) {
                        continue;
                    }
                    int value = data[i].OptInt32(JSON_KEY_OBJECT_VALUE);
                    GcAchievement item = GameCenter.Achievements.Find(identifier);
                    if (item != null) {
                        item.SetScore(DataSource.Remote, value, true);
                    }
                }
            }
            if (req.Callback != null) {
                req.Callback(_instance, args);
            }
        }

        #endregion

        #region Leaderboards

        /// <summary>
        /// Unlike the achievements load, this one sends the identifiers of the leaderboards to
        /// load.
        /// </summary>
        protected override void LoadLeaderboardsImpl(GcLeaderboard[] leaderboards, GameCenterEventHandler callback)
        {
            int len = leaderboards.Length;
            string[] ids = new string[len];
            for (int i = 0; i < len; i++)
            {
                ids[i] = leaderboards[i].Identifier;
            }
            // Wrapped, so that the array is one argument rather than the argument list.
            int reqId = _nativeClass.CallStatic<int>("loadLeaderboards", new object[] { ids });
            AddRequest(reqId, callback);
        }

        /// <summary>
        /// Leaderboard scores travel as longs, while achievement scores travel as ints.
        /// </summary>
        protected override void SubmitLeaderboardsImpl(GcLeaderboard[] leaderboards, GameCenterEventHandler callback)
        {
            int len = leaderboards.Length;
            string[] ids = new string[len];
            long[] values = new long[len];
            for (int i = 0; i < len; i++)
            {
                ids[i] = leaderboards[i].Identifier;
                values[i] = leaderboards[i].Score;
            }
            int reqId = _nativeClass.CallStatic<int>("submitLeaderboards", ids, values);
            AddRequest(reqId, callback);
        }
        
        /// <summary>
        /// Same flow as UpdateAchievements, but values are read as 64-bit integers and SetScore
        /// takes no third argument.
        /// </summary>
        private static void UpdateLeaderboards(int requestId, string message)
        {
            JsonNode json;
            Request req;
            if (!ParseResponse(message, out json, out req)) {
                return;
            }
            GameCenterEventArgs args = CreateEventArgs(json);
            JsonArray data = json.GetArray(JSON_KEY_DATA);
            if (args.Succeeded && data != null) {
                for (int i = 0; i < data.Count; i++) {
                    string identifier = data[i].OptString(JSON_KEY_OBJECT_ID);
                    if (string.IsNullOrEmpty(identifier)) {
                        continue;
                    }
                    long value = data[i].OptInt64(JSON_KEY_OBJECT_VALUE);
                    GcLeaderboard item = GameCenter.Leaderboards.Find(identifier);
                    if (item != null) {
                        item.SetScore(DataSource.Remote, value);
                    }
                }
            }
            if (req.Callback != null) {
                req.Callback(_instance, args);
            }
        }

        #endregion
    }
}
