// Stand-in of the device's Java side of the game center plug-in (org.hive.gamecenter.googleplay): a plain
// games service that signs a player in, keeps the best score per id and answers on a later frame.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using org.hive.foundation;

namespace org.hive.gamecenter.googleplay
{
    public static class Log
    {
        private static int _level;

        public static int getLevel()
        {
            return _level;
        }

        public static void setLevel(int level)
        {
            _level = level;
        }
    }

    public static class GameCenter
    {
        private const int RESULT_CODE_OK = 0;
        private const int RESULT_CODE_FAILED = 1;
        private const int RESULT_CODE_NOT_CONNECTED = -100;

        private static AndroidJavaProxy _listener;
        private static bool _connected;
        private static int _lastRequestId;

        /// <summary>
        /// The scores the service keeps, the higher one per id.
        /// </summary>
        public static readonly Dictionary<string, long> Achievements = new Dictionary<string, long>();
        public static readonly Dictionary<string, long> Leaderboards = new Dictionary<string, long>();

        /// <summary>
        /// Stand-in control: while true the service answers every request as failed.
        /// </summary>
        public static bool Failing;

        public static void setListener(AndroidJavaProxy listener)
        {
            _listener = listener;
        }

        public static void start()
        {
            _connected = true;
            Engine.Post(() => _listener.Invoke("onConnectionStateChanged", new object[] { RESULT_CODE_OK }));
        }

        public static void signOut()
        {
            _connected = false;
            Engine.Post(() => _listener.Invoke("onConnectionStateChanged", new object[] { RESULT_CODE_NOT_CONNECTED }));
        }

        public static bool isConnected()
        {
            return _connected;
        }

        public static string getPlayerNickname()
        {
            return _connected ? Foundation.Setting("HIVE_PLAYER_NICKNAME", "Player") : null;
        }

        public static int loadAchievements()
        {
            return Answer("onLoadAchievementsResult", Achievements, null, null);
        }

        public static int submitAchievements(string[] ids, int[] values)
        {
            long[] scores = new long[values.Length];
            values.CopyTo(scores, 0);
            return Answer("onSubmitAchievementsResult", Achievements, ids, scores);
        }

        public static int loadLeaderboards(string[] ids)
        {
            return Answer("onLoadLeaderboardsResult", Leaderboards, ids, null);
        }

        public static int submitLeaderboards(string[] ids, long[] values)
        {
            return Answer("onSubmitLeaderboardsResult", Leaderboards, ids, values);
        }

        public static int showAchievements()
        {
            return ShowView("onClosedAchievementsView");
        }

        public static int showLeaderboards()
        {
            return ShowView("onClosedLeaderboardsView");
        }

        private static int ShowView(string closed)
        {
            int requestId = ++_lastRequestId;
            int resultCode = _connected ? RESULT_CODE_OK : RESULT_CODE_NOT_CONNECTED;
            Engine.Post(() => _listener.Invoke(closed, new object[] { requestId, resultCode }));
            return requestId;
        }

        /// <summary>
        /// Stores the submitted scores, if any, then answers with the kept scores of the ids (all of
        /// them when ids is null).
        /// </summary>
        private static int Answer(string callback, Dictionary<string, long> kept, string[] ids, long[] submitted)
        {
            int requestId = ++_lastRequestId;
            int resultCode = !_connected ? RESULT_CODE_NOT_CONNECTED : Failing ? RESULT_CODE_FAILED : RESULT_CODE_OK;
            List<object> data = new List<object>();
            if (resultCode == RESULT_CODE_OK)
            {
                for (int i = 0; submitted != null && i < ids.Length; i++)
                {
                    long score;
                    if (!kept.TryGetValue(ids[i], out score) || score < submitted[i])
                    {
                        kept[ids[i]] = submitted[i];
                    }
                }
                foreach (string id in ids ?? new List<string>(kept.Keys).ToArray())
                {
                    long score;
                    if (kept.TryGetValue(id, out score))
                    {
                        data.Add(new { oId = id, oVal = score });
                    }
                }
            }
            string json = JsonSerializer.Serialize(new { rId = requestId, rc = resultCode, data = data });
            Engine.Post(() => _listener.Invoke(callback, new object[] { requestId, json }));
            return requestId;
        }
    }
}
