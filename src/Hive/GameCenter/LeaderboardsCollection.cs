namespace Hive.GameCenter
{
	public class LeaderboardsCollection : GameCenterObjectsCollection<GcLeaderboard>
	{
		/// <summary>
		/// Returns false when the identifier is not found. A lower score is ignored by the Score
		/// setter.
		/// </summary>
		public bool SetScore(string identifier, int score)
		{
			var ach = Find(identifier);
			if (ach == null)
				return false;

			ach.Score = score;
			return true;
		}
	}
}
