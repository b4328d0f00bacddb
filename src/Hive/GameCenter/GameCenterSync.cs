/*
 * Runs achievement and leaderboard synchronization as one coroutine on the GameCenter instance,
 * started either by Synchronize or by Update when the autosync countdown runs out. The coroutine
 * waits for a supported, authenticated platform and fires BeforeSync. It then loads remote state,
 * once or on every run depending on the LoadOnce flags, and submits each object whose Synchronized
 * flag is clear. Finally it fires AfterSync and the queued callbacks. The static _syncRoutine
 * handle doubles as the in-progress flag. Callbacks from every Synchronize call made during a run
 * pile up in _syncCallback until that run ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Hive.GameCenter
{
    partial class GameCenter
    {
        /// <summary>
        /// Combined delegate of every caller waiting on the current run. InvokeSyncCallback empties
        /// it, so each callback fires at most once.
        /// </summary>
        private static GameCenterEventHandler _syncCallback = null;
        /// <summary>
        /// Non-null exactly while a run is active, because SyncInProgress reads it. It is cleared
        /// before AfterSync and the callbacks run, so a Synchronize call made inside them starts a
        /// fresh run instead of being folded into the finished one.
        /// </summary>
        private static Coroutine _syncRoutine = null;
        /// <summary>
        /// Defaults to 300 s. The AutosyncPeriod setter raises anything below 10 s to 10.
        /// </summary>
        private static float _autosynchPeriod = 300f;
        /// <summary>
        /// Counts down in Update only while no sync is running. It is reset to the full period when
        /// a run actually starts, so a manual sync also postpones the next automatic one.
        /// </summary>
        private static float _autosynchTimer = 0f; // remaining time until next autosync in seconds
        private static bool _enableAutosync = true;

        /// <summary>
        /// Set once a load succeeds, or at once when the collection is empty. Submission of a kind
        /// is gated on this flag, so local values of that kind are not pushed until remote ones
        /// have been read.
        /// </summary>
        private static bool _achievementsLoaded = false;
        private static bool _leaderboardsLoaded = false;

        private static bool _loadAchievementsOnce = true;
        private static bool _loadLeaderboardsOnce = true;



        
        /// <summary>
        /// Null callbacks are dropped. Several Synchronize calls during one run chain their
        /// callbacks here, and each of them is invoked once when the run ends.
        /// </summary>
        private static void AddSyncCallback(GameCenterEventHandler callback)
        {
            if (callback == null) { return; }
            if (_syncCallback == null) {
                _syncCallback = callback;
            } else {
                _syncCallback += callback;
            }
        }

        /// <summary>
        /// The field is detached before invoking, so a callback registered during invocation waits
        /// for the next run rather than being called now or wiped.
        /// </summary>
        private static void InvokeSyncCallback(GameCenterEventArgs args)
        {
            GameCenterEventHandler callback = _syncCallback;
            _syncCallback = null;
            if (callback != null)
            {
                callback(Instance, args);
            }
        }

        /// <summary>
        /// The predelay postpones the whole run. For example, OnAchievementChanged passes 0.5, so
        /// the run starts half a second after an achievement is gained.
        /// </summary>
        private IEnumerator SyncRoutine(float predelay = 0f)
        {
            if (predelay > 0f) {
                yield return new WaitForSeconds(predelay);
            }
            _autosynchTimer = AutosyncPeriod;

            // Polls every 5 s until the player is authenticated, with no limit, so SyncInProgress
            // stays true until sign-in. Supported is rechecked on each pass, and an unsupported
            // platform ends the run with NotSupported without firing BeforeSync or AfterSync.
            while (true)
            {
                if (!Supported)
                {
                    _syncRoutine = null;
                    InvokeSyncCallback(new GameCenterEventArgs(GameCenterResultCodes.NotSupported));
                    yield break;
                }

                if (AuthenticatedImpl)
                {
                    break;
                }
                yield return new WaitForSeconds(5f);
            }

            if (BeforeSync != null)
            {
                BeforeSync(this, null);
            }

            if (!_loadAchievementsOnce)
            {
                // Re-loads achievements every time, so that changes made outside
                // of our static collections (e.g. via native GUI) are picked up.
                _achievementsLoaded = false;
            }

            if (!_loadLeaderboardsOnce)
            {
                // Re-loads leaderboards every time, so that changes made outside
                // of our static collections (e.g. via native GUI) are picked up.
                _leaderboardsLoaded = false;
            }

            bool achievementsSubmited = false;
            bool leaderboardsSubmited = false;

            // On a failed load the flag stays false. That kind is then skipped for submission and
            // its load is retried on the next run.
            if (!_achievementsLoaded)
            {
                GcAchievement[] achievements = Achievements.ToArray();
                if (achievements.Length > 0)
                {
                    bool finished = false;
                    GameCenterEventArgs args = null;
                    LoadAchievementsImpl(achievements, delegate(object sender, GameCenterEventArgs e) {
                        args = e;
                        finished = true;
                    });
                    // The implementation reports through the callback; the coroutine yields one
                    // frame at a time until the callback has set finished.
                    while (!finished)
                    {
                        yield return null;
                    }
                    if (args != null && args.Succeeded)
                    {
                        _achievementsLoaded = true;
                    }
                }
                else
                {
                    _achievementsLoaded = true;
                }
            }

            if (!_leaderboardsLoaded)
            {
                GcLeaderboard[] leaderboards = Leaderboards.ToArray();
                if (leaderboards.Length > 0)
                {
                    bool finished = false;
                    GameCenterEventArgs args = null;
                    LoadLeaderboardsImpl(leaderboards, delegate (object sender, GameCenterEventArgs e)
                    {
                        args = e;
                        finished = true;
                    });
                    while (!finished)
                    {
                        yield return null;
                    }
                    if (args != null && args.Succeeded)
                    {
                        _leaderboardsLoaded = true;
                    }
                }
                else
                {
                    _leaderboardsLoaded = true;
                }
            }

            if (_achievementsLoaded)
            {
                // Yields one frame per achievement while collecting. For example, 20 achievements
                // take at least 20 frames before the submit call.
                List<GcAchievement> pending = new List<GcAchievement>(Achievements.Count);
                for (int i = 0; i < Achievements.Count; i++)
                {
                    GcAchievement a = Achievements[i];
                    if (!a.Synchronized)
                    {
                        pending.Add(a);
                    }
                    yield return null;
                }
                if (pending.Count > 0)
                {
                    bool finished = false;
                    GameCenterEventArgs args = null;
                    SubmitAchievementsImpl(pending.ToArray(), delegate(object sender, GameCenterEventArgs e) {
                        args = e;
                        finished = true;
                    });
                    while (!finished)
                    {
                        yield return null;
                    }
                    // A missing args object counts as failure.
                    achievementsSubmited = (args != null) && args.Succeeded;
                }
                else
                {
                    achievementsSubmited = true;
                }
            }

            if (_leaderboardsLoaded)
            {
                List<GcLeaderboard> pending = new List<GcLeaderboard>(Leaderboards.Count);
                for (int i = 0; i < Leaderboards.Count; i++)
                {
                    GcLeaderboard l = Leaderboards[i];
                    if (!l.Synchronized)
                    {
                        pending.Add(l);
                    }
                    yield return null;
                }
                if (pending.Count > 0)
                {
                    bool finished = false;
                    GameCenterEventArgs args = null;
                    SubmitLeaderboardsImpl(pending.ToArray(), delegate (object sender, GameCenterEventArgs e) {
                        args = e;
                        finished = true;
                    });
                    while (!finished)
                    {
                        yield return null;
                    }
                    leaderboardsSubmited = (args != null) && args.Succeeded;
                }
                else
                {
                    leaderboardsSubmited = true;
                }
            }

            // Ok requires all four flags. For example, if achievements load and submit but the
            // leaderboard load fails, the result is Failed even though achievements were already
            // submitted.
            GameCenterResultCodes rc = (_achievementsLoaded && _leaderboardsLoaded && achievementsSubmited && leaderboardsSubmited) ?
                    GameCenterResultCodes.Ok : GameCenterResultCodes.Failed;


            _syncRoutine = null;
            GameCenterEventArgs rc_args = new GameCenterEventArgs(rc);
            if (AfterSync != null)
            {
                AfterSync(this, rc_args);
            }
            InvokeSyncCallback(rc_args);
        }

        /// <summary>
        /// The countdown runs only while the service is started, autosync is enabled and no run is
        /// active. On expiry the timer is reset and Synchronize runs with no callback. With the
        /// default 300 s at 60 fps, that is roughly 18000 frames between runs.
        /// </summary>
        protected void Update()
        {
            if (Started && EnableAutosync && !SyncInProgress)
            {
                _autosynchTimer -= Time.deltaTime;
                if (_autosynchTimer <= 0f)
                {
                    _autosynchTimer = AutosyncPeriod;
                    Synchronize();
                }
            }
        }
    }
}
