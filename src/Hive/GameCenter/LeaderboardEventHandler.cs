/*
 * Callback passing a leaderboard and the DataSource it came from.
 */
namespace Hive.GameCenter
{
    public delegate void LeaderboardEventHandler(GcLeaderboard leaderboard, DataSource source);
}
