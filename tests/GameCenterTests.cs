/*
 * Tests Hive.GameCenter in two groups. The first covers the achievement and leaderboard
 * collections with their value, score and progress conversions, which may change only before
 * GameCenter.Start. The second covers synchronization and views against the Google Play class
 * aliased Service, whose dictionaries hold the remote scores that tests seed and read back.
 * Service tests start the foundation and then GameCenter, and advance the asynchronous work by
 * running frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Hive;
using Hive.GameCenter;
using Xunit;
using Service = org.hive.gamecenter.googleplay.GameCenter;

/// <summary>
/// These tests edit the static collections before GameCenter.Start and then check that every change
/// is refused after it.
/// </summary>
public class GameCenterCollectionTests : HiveTest
{
    [Fact]
    public void CollectionsChangeOnlyBeforeStart()
    {
        GcAchievement winner = new GcAchievement("com.game.winner", 0, 1);
        GameCenter.Achievements.Add(winner);
        GameCenter.Achievements.Add(new GcAchievement("com.game.runner", 0, 1));
        GameCenter.Achievements.Add(new GcAchievement("com.game.third", 0, 1));

        // Identifiers must be unique, so a second "com.game.winner" throws even with a different
        // maximum. A null achievement throws NullReferenceException.
        Assert.Throws<InvalidOperationException>(() => GameCenter.Achievements.Add(new GcAchievement("com.game.winner", 0, 5)));
        Assert.Throws<NullReferenceException>(() => GameCenter.Achievements.Add(null));
        // The test expects a match on the part after the last dot: "other.winner" finds
        // com.game.winner, while "winner." has an empty last part and finds nothing.
        Assert.Same(winner, GameCenter.Achievements.FindBySuffix("other.winner"));
        Assert.Null(GameCenter.Achievements.FindBySuffix("winner."));
        // The results follow the order of the requested identifiers, not the order of the
        // collection, and unknown identifiers are skipped.
        Assert.Equal(new[] { "com.game.runner", "com.game.winner" }, Array.ConvertAll(GameCenter.Achievements.Find(new[] { "com.game.runner", "unknown", "com.game.winner" }), a => a.Identifier));
        Assert.Equal(1, GameCenter.Achievements.IndexOf("com.game.runner"));
        // The indexer throws for an unknown identifier, whereas Find returns null for one.
        Assert.Throws<KeyNotFoundException>(() => GameCenter.Achievements["unknown"]);
        // Removal matches by identifier, so a fresh instance with the same identifier removes the
        // stored one. A second removal finds nothing and returns false.
        Assert.True(GameCenter.Achievements.Remove(new GcAchievement("com.game.winner", 0, 1)));
        Assert.False(GameCenter.Achievements.Remove("com.game.winner"));
        // After winner is removed the order is runner, third, so index 0 is runner.
        GameCenter.Achievements.RemoveAt(0);
        Assert.Equal("com.game.third", GameCenter.Achievements[0].Identifier);
        Assert.Null(GameCenter.Achievements.Find("com.game.runner"));

        GameCenter.Leaderboards.Add(new GcLeaderboard("board"));
        // SetScore reports whether a leaderboard with that identifier exists.
        Assert.True(GameCenter.Leaderboards.SetScore("board", 5));
        Assert.False(GameCenter.Leaderboards.SetScore("unknown", 5));

        StartFoundation();
        GameCenter.Start();
        Assert.Throws<InvalidOperationException>(() => GameCenter.Achievements.Add(new GcAchievement("late", 0, 1)));
        Assert.Throws<InvalidOperationException>(() => GameCenter.Achievements.Remove("com.game.third"));
        Assert.Throws<InvalidOperationException>(() => GameCenter.Leaderboards.RemoveAt(0));
        Assert.Throws<InvalidOperationException>(() => GameCenter.Leaderboards.Clear());
    }

    [Fact]
    public void AchievementValueScoreAndProgressConvert()
    {
        // The value 2 out of a range of 0 to 20 gives score 2/20 × 1000 = 100 and progress 0.1.
        GcAchievement achievement = new GcAchievement("a", 0, 20);
        achievement.InitializeValue(2);
        Assert.Equal(100, achievement.Score);
        Assert.Equal(0.1f, achievement.Progress, 5);

        achievement.InitializeProgress(0.5f);
        Assert.Equal(10, achievement.Value);
        // 0.9999 of 1000 is 999.9, and the expected score is 999, not 1000.
        Assert.Equal(999, achievement.ProgressToScore(0.9999f));

        GcAchievement thirds = new GcAchievement("b", 0, 3);
        // A score of 333 out of 1000 on a range of 3 is 0.999, and it gives Value 1.
        thirds.InitializeScore(333);
        Assert.Equal(1, thirds.Value);
        // A lower score does not lower what is kept, so Score stays 333, the score of Value 1.
        // With no remote score known, RemoteScore is -1 and the achievement is not synchronized.
        thirds.InitializeScore(100);
        Assert.Equal(333, thirds.Score);
        Assert.False(thirds.Synchronized);
        Assert.Equal(-1, thirds.RemoteScore);

        GcAchievement single = new GcAchievement("s", 0, 1);
        // A score of 1 out of 1000 on a range of 1 is 0.001, and it gives Value 0. Only reaching
        // the maximum value marks the achievement as gained.
        single.InitializeScore(1);
        Assert.Equal(0, single.Value);
        single.InitializeValue(1);
        Assert.True(single.Gained);

        // An initial value of 50 above the maximum of 10 is clamped to 10, which gives the full
        // score.
        GcAchievement clamped = new GcAchievement("c", 5, 10, 50);
        Assert.Equal(10, clamped.Value);
        Assert.Equal(GcAchievement.MaxScore, clamped.Score);
        Assert.True(clamped.Gained);

        StartFoundation();
        GameCenter.Start();
        // Once started, initializing a value or creating a leaderboard with an initial score
        // throws.
        Assert.Throws<InvalidOperationException>(() => thirds.InitializeValue(2));
        Assert.Throws<InvalidOperationException>(() => new GcLeaderboard("l", 5));
    }

    [Fact]
    public void LeaderboardKeepsItsScoreInPlayerData()
    {
        StartFoundation();
        // An empty data path throws ArgumentNullException.
        Assert.Throws<ArgumentNullException>(() => new Leaderboard("", "board"));
        Leaderboard board = new Leaderboard("scores/best", "board");

        // The lower score of 10 does not replace 42. The slash-separated path becomes nested
        // objects in PlayerData.json.
        board.Score = 42;
        board.Score = 10;

        Assert.Equal(42, board.Score);
        Assert.Equal("{\"scores\":{\"best\":42}}", File.ReadAllText(Path.Combine(HiveFoundation.Instance.InternalStoragePath, "PlayerData.json")));
        // After the statics are reset, a new instance reads 42 back from the file. A path with no
        // stored score gives 0.
        ResetStatics();
        Assert.Equal(42, new Leaderboard("scores/best", "board").Score);
        Assert.Equal(0, new Leaderboard("scores/other", "other").Score);
    }
}

public class GameCenterServiceTests : HiveTest
{
    private readonly List<string> _events = new List<string>();

    /// <summary>
    /// Autosync is switched off after the start, so only the test's own Synchronize calls sync;
    /// otherwise idle frames would start syncs, as the autosync test shows.
    /// </summary>
    private void StartGameCenter()
    {
        StartFoundation();
        GameCenter.Start();
        GameCenter.EnableAutosync = false;
    }

    private void Synchronize()
    {
        GameCenter.Synchronize((sender, args) => _events.Add("sync " + args.ResultCode));
    }

    [Fact]
    public void StartSignsThePlayerIn()
    {
        // Environment variables belong to the whole process, so the nickname is cleared right
        // after use to keep it from reaching other tests.
        Environment.SetEnvironmentVariable("HIVE_PLAYER_NICKNAME", "Ann");
        StartGameCenter();

        GameCenter.LogLevel = LogLevel.Info;

        Assert.Equal("Ann", GameCenter.PlayerName);
        Environment.SetEnvironmentVariable("HIVE_PLAYER_NICKNAME", null);
        Assert.True(GameCenter.Started);
        Assert.True(GameCenter.Supported);
        Assert.True(GameCenter.Authenticated);
        Assert.Equal(LogLevel.Info, GameCenter.LogLevel);
        Assert.Equal((int)LogLevel.Info, org.hive.gamecenter.googleplay.Log.getLevel());
    }

    [Fact]
    public void SynchronizeMergesRemoteScoresAndSubmitsLocalOnes()
    {
        // Remote scores are a 500 and l 300. Locally a has value 2 of 10 (score 200) and l has
        // 100, so both take the remote scores and raise a Remote event. b is full (1000) and m has
        // 50; the service lacks both, so they are submitted.
        Service.Achievements["a"] = 500;
        Service.Leaderboards["l"] = 300;
        GcAchievement a = new GcAchievement("a", 0, 10, 2);
        GcAchievement b = new GcAchievement("b", 0, 10, 10);
        GameCenter.Achievements.Add(a);
        GameCenter.Achievements.Add(b);
        GameCenter.Leaderboards.Add(new GcLeaderboard("l", 100));
        GameCenter.Leaderboards.Add(new GcLeaderboard("m", 50));
        GameCenter.AchievementChanged += (achievement, source) => _events.Add(achievement.Identifier + " " + source);
        GameCenter.LeaderboardChanged += (leaderboard, source) => _events.Add(leaderboard.Identifier + " " + source);
        GameCenter.BeforeSync += (sender, args) => _events.Add("before");
        GameCenter.AfterSync += (sender, args) => _events.Add("after " + args.ResultCode);
        StartGameCenter();

        Synchronize();
        Run();
        // A second call during a running sync joins it: both callbacks get Ok, but BeforeSync and
        // AfterSync each fire only once.
        Synchronize();
        Assert.True(GameCenter.SyncInProgress);
        Run(20);

        Assert.Equal(new[] { "before", "a Remote", "l Remote", "after Ok", "sync Ok", "sync Ok" }, _events);
        Assert.Equal(500, a.Score);
        // The remote 500 out of 1000 on a range of 10 gives Value 5.
        Assert.Equal(5, a.Value);
        Assert.Equal(300, GameCenter.Leaderboards["l"].Score);
        Assert.Equal(1000, Service.Achievements["b"]);
        Assert.Equal(50, Service.Leaderboards["m"]);
        Assert.True(b.Synchronized && GameCenter.Leaderboards["m"].Synchronized);
        Assert.False(GameCenter.SyncInProgress);
    }

    [Fact]
    public void SynchronizeFailsWhenTheServiceFails()
    {
        GameCenter.Achievements.Add(new GcAchievement("a", 0, 1, 1));
        StartGameCenter();
        // While the service fails, the sync answers Failed. A later sync succeeds and submits the
        // full achievement as 1000.
        Service.Failing = true;

        Synchronize();
        Run(10);
        Service.Failing = false;
        Synchronize();
        Run(10);

        Assert.Equal(new[] { "sync Failed", "sync Ok" }, _events);
        Assert.Equal(1000, Service.Achievements["a"]);
    }

    [Fact]
    public void SynchronizeWaitsUntilThePlayerSignsIn()
    {
        GameCenter.Leaderboards.Add(new GcLeaderboard("l", 7));
        StartGameCenter();
        // While the player is signed out, the sync stays in progress and unanswered for 30 frames.
        // It completes only after the service starts again.
        Service.signOut();

        Synchronize();
        Run(30);
        Assert.True(GameCenter.SyncInProgress);
        Assert.Empty(_events);

        Service.start();
        Run(30);
        Assert.Equal(new[] { "sync Ok" }, _events);
        Assert.Equal(7, Service.Leaderboards["l"]);
    }

    [Fact]
    public void AGainedAchievementStartsASync()
    {
        GcAchievement a = new GcAchievement("a", 0, 3);
        GameCenter.Achievements.Add(a);
        StartGameCenter();

        // Value 2 of 3 is not gained, so with autosync off nothing is sent. Reaching progress 1
        // gains the achievement, which starts a sync by itself.
        a.Value = 2;
        Run(20);
        Assert.False(Service.Achievements.ContainsKey("a"));

        a.Progress = 1f;
        Run(20);
        Assert.Equal(1000, Service.Achievements["a"]);
        Assert.True(a.Synchronized);
    }

    [Fact]
    public void AutosyncRunsEveryPeriodOfIdleFrames()
    {
        int syncs = 0;
        GameCenter.AfterSync += (sender, args) => syncs++;
        StartFoundation();
        GameCenter.Start();
        // A period of 3 is raised to 10. The tests expect one sync in the first 50 idle frames and
        // a second by the end of the next 70.
        GameCenter.AutosyncPeriod = 3f;

        Run(50);
        Assert.Equal(10f, GameCenter.AutosyncPeriod);
        Assert.Equal(1, syncs);

        Run(70);
        Assert.Equal(2, syncs);
    }

    [Fact]
    public void RemoteScoresAreLoadedOnceUnlessAskedForEverySync()
    {
        GcAchievement a = new GcAchievement("a", 0, 10);
        GameCenter.Achievements.Add(a);
        StartGameCenter();
        Synchronize();
        Run(10);

        // With LoadAchievementsOnce still on, remote scores are read only by the first sync, so
        // the later 900 is ignored and Score stays 0. Turning the flag off makes the next sync
        // read 900.
        Service.Achievements["a"] = 900;
        Synchronize();
        Run(10);
        Assert.Equal(0, a.Score);

        GameCenter.LoadAchievementsOnce = false;
        Synchronize();
        Run(10);
        Assert.Equal(900, a.Score);
    }

    [Fact]
    public void AViewAnswersWhenClosedAndASecondOneIsBusy()
    {
        StartFoundation();
        // Views need GameCenter.Start, so before it the call throws.
        Assert.Throws<InvalidOperationException>(() => GameCenter.ShowAchievements());
        StartGameCenter();

        GameCenter.ShowAchievements((sender, args) => _events.Add("achievements " + args.ResultCode));
        // A second view while the first is open answers Busy at once. The first answers Ok only
        // after a frame, and after that a new leaderboards view can open and answer Ok on the next
        // frame.
        GameCenter.ShowLeaderboards((sender, args) => _events.Add("leaderboards " + args.ResultCode));
        Assert.Equal(new[] { "leaderboards Busy" }, _events);

        Run();
        GameCenter.ShowLeaderboards((sender, args) => _events.Add("leaderboards " + args.ResultCode));
        Run();
        Assert.Equal(new[] { "leaderboards Busy", "achievements Ok", "leaderboards Ok" }, _events);
    }
}
