namespace Hive.GameCenter
{
	/// <summary>
	/// Класс, описывающий одну таблицу рекордов с локальными очками и очками с сервера.
	/// </summary>
	public class GcLeaderboard : GcObject
	{
		private long _localScore;
		/// <summary>
		/// -1 means the server score is not known yet.
		/// </summary>
		private long _remoteScore = -1L;

		public GcLeaderboard(string identifier)
			: base(identifier)
		{
		}

		public GcLeaderboard(string identifier, long score)
			: base(identifier)
		{
			Initialize(score);
		}

		public override bool Synchronized
		{
			get { return (_localScore == _remoteScore); }
		}

		/// <summary>
		/// Локальные очки. Очки только растут: присвоение меньшего значения игнорируется.
		/// </summary>
		public long Score
		{
			get { return _localScore; }
			set { SetScore(DataSource.Local, value); }
		}

		/// <summary>
		/// Очки с сервера. Если значение не определено, возвращает -1.
		/// </summary>
		public long RemoteScore
		{
			get { return _remoteScore; }
		}

		/// <summary>
		/// Установка очков до старта SDK.
		/// </summary>
		public void Initialize(long score)
		{
			GameCenter.AssertStarted(false, true);
			SetScore(DataSource.Init, score);
		}

		/// <summary>
		/// Scores are not clamped. A remote score is always stored, but the local score is only
		/// raised.
		/// </summary>
		internal void SetScore(DataSource source, long score)
		{
			bool changed = false;

			if (source == DataSource.Remote)
			{
				_remoteScore = score;

				if (_remoteScore > _localScore)
				{
					_localScore = _remoteScore;
					changed = true;
				}
			}
			else
			{
				if (score > _localScore)
				{
					_localScore = score;
					changed = true;
				}
			}

			if (changed)
			{
				OnScoreChanged(source, score);

				// Init changes update the local state but do not notify GameCenter.
				if (source != DataSource.Init)
					GameCenter.OnLeaderboardChanged(this, source);
			}
		}

		protected virtual void OnScoreChanged(DataSource source, long score)
		{
		}

		public override string ToString()
		{
			return string.Format("Leaderboard id={0} score={1} remoteScore={2}", Identifier, _localScore, _remoteScore);
		}
	}
}
