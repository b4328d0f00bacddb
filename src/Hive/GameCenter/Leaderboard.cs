/*
 * Keeps a leaderboard's score in player data under a key path: it is loaded at construction, then
 * written back and marked dirty on each accepted rise.
 */
using System;

namespace Hive.GameCenter
{
	public class Leaderboard : GcLeaderboard
	{
		string _key;

		public Leaderboard(string keyName, string identifier)
			: base(identifier)
		{
			if (string.IsNullOrEmpty(keyName))
				throw new ArgumentNullException("keyName");

			_key = keyName;

			long value = PlayerData.Instance.Data.OptInt64FromPath(_key, 0);
			// Initialize throws once GameCenter has started, so construct before start.
			Initialize(value);
		}

		protected override void OnScoreChanged (DataSource source, long score)
		{
			PlayerData.Instance.Data.SetInt64ToPath(_key, score);
			PlayerData.Instance.SetDirty();

			base.OnScoreChanged (source, score);
		}

		public string NodePath
		{
			get { return _key; }
		}
	}
}
