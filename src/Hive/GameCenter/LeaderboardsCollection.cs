/*
 * Sets a leaderboard's score by identifier, returning false when none matches.
 */
namespace Hive.GameCenter
{
	public class LeaderboardsCollection : GameCenterObjectsCollection<GcLeaderboard>
	{
		public bool SetScore(string identifier, int score)
		{
			var leaderboard = Find(identifier);
			if (leaderboard == null)
				return false;

			leaderboard.Score = score;
			return true;
		}
	}
}
