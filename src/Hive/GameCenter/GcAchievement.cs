using System;
using UnityEngine;

namespace Hive.GameCenter
{
	/// <summary>
	/// Класс, описывающий одно достижение. Текущее значение Value лежит между minValue и maxValue, заданными при создании объекта, и пересчитывается в очки Score (от 0 до MaxScore) и прогресс Progress (от 0 до 1).
	/// Методы InitializeValue/InitializeScore/InitializeProgress можно вызывать только до старта SDK.
	/// Свойство Synchronized показывает, совпадают ли локальные очки достижения с очками на сервере.
	/// </summary>
	public class GcAchievement: GcObject
	{
		/// <summary>
		/// Максимальные очки достижения
		/// </summary>
		public const int MaxScore = 1000;
		
		private int _minValue;
		private int _maxValue = 1;
		private int _value;
        
		private int _localScore;
		/// <summary>
		/// -1 means the server score is not known yet. Local score is never below 0, so
		/// Synchronized stays false until a remote score arrives.
		/// </summary>
		private int _remoteScore = -1;
        
		/// <summary>
		/// Объект с определенным идентификатором и минимальным и максимальным значением
		/// </summary>
		/// <param name="identifier">строковый идентификатор</param>
		/// <param name="minValue">минимальное значение</param>
		/// <param name="maxValue">максимальное значение</param>
		public GcAchievement(string identifier, int minValue, int maxValue)
			: base(identifier)
		{
			_minValue = minValue;
			_maxValue = maxValue;
			_value = _minValue;
		}

		/// <summary>
		/// Объект с определенным идентификатором и минимальным и максимальным значением
		/// </summary>
		/// <param name="identifier">строковый идентификатор</param>
		/// <param name="minValue">минимальное значение</param>
		/// <param name="maxValue">максимальное значение</param>
		/// <param name="value">значение между минимальным и максимальным</param>
		public GcAchievement(string identifier, int minValue, int maxValue, int value)
			: base(identifier)
		{
			_minValue = minValue;
			_maxValue = maxValue;
			InitializeValue(value);
		}

		#region Gained
		/// <summary>
		/// Флаг того, что ачивка заработана
		/// </summary>
		public bool Gained
		{
			// Local score never decreases, so once an achievement is gained it stays gained.
			get { return _localScore >= MaxScore; }
		}
		#endregion

		#region Synchronized

		public override bool Synchronized
		{
			// With _remoteScore at -1 this is false until the server has reported a score.
			get { return (_localScore == _remoteScore); }
		}

		#endregion

		#region Score

		/// <summary>
		///  Конвертация прогресса в очки: 1 -> 1000
		/// </summary>
		/// <param name="progress">прогресс</param>
		/// <returns>очки достижения</returns>
		public int ProgressToScore(float progress)
		{
			if (progress <= 0f)
				return 0;
			if (progress >= 1f)
				return MaxScore;
			// Floor keeps a fractional progress below MaxScore: 0.9999 gives 999, not 1000.
			return Mathf.FloorToInt(progress * MaxScore);
		}

		/// <summary>
		/// Конвертация очков достижения в прогресс: 1000 -> 1
		/// </summary>
		/// <param name="score">очки достижения</param>
		/// <returns>прогресс</returns>
		float ScoreToProgress(int score)
		{
			if (score <= 0)
				return 0f;
			if (score >= MaxScore)
				return 1f;
			return (float)score / MaxScore;
		}

		/// <summary>
		/// Конвертирует значение в очти: 10 -> 100
		/// </summary>
		/// <param name="value">Значение</param>
		/// <returns>очки</returns>
		public int ValueToScore(int value)
		{
			if (value <= _minValue)
				return 0;
			if (value >= _maxValue)
				return MaxScore;
			// Example: range 0..20, value 2 gives 2 / 20 * 1000 = 100. When min equals max the
			// first check returns before the division, so there is no division by zero.
			return Mathf.FloorToInt((float)(value - _minValue) / (_maxValue - _minValue) * MaxScore);
		}

		/// <summary>
		/// Конвертирует очти в значение: 100 -> 10
		/// </summary>
		/// <param name="score">очки</param>
		/// <returns>значение</returns>
		int ScoreToValue(int score)
		{
			if (score <= 0)
				return _minValue;
			if (score >= MaxScore)
				return _maxValue;
			// The largest value whose score does not pass the given one, so a round trip returns
			// the same value and a small score never lifts the value. Example: range 0..3, score
			// 333 gives (334 * 3 - 1) / 1000 = 1; range 0..1, score 1 gives 0.
			return _minValue + ((score + 1) * (_maxValue - _minValue) - 1) / MaxScore;
		}

		/// <summary>
		/// Конвертирует прогресс в значение: 0.1 -> 2 (если _maxValue - _minValue равно 20)
		/// </summary>
		/// <param name="progress">прогресс</param>
		/// <returns>значение</returns>
		int ProgressToValue(float progress)
		{
			if (progress <= 0f)
				return _minValue;
			if (progress >= 1f)
				return _maxValue;
			// Example: range 0..20, progress 0.1 gives min + 2.
			return _minValue + Mathf.FloorToInt(progress * (_maxValue - _minValue));
		}

		/// <summary>
		/// Конвертирует значение в прогресс: 2 -> 0.1
		/// </summary>
		/// <param name="value">значение</param>
		/// <returns>прогресс</returns>
		float ValueToProgress(int value)
		{
			if (value <= _minValue)
				return 0f;
			if (value >= _maxValue)
				return 1f;
			return (float)(value - _minValue) / (_maxValue - _minValue);
		}

		#endregion

		#region Score

		/// <summary>
		/// Очки достижения (в диапазоне от 0 до 1000). Очки только растут: присвоение меньшего значения игнорируется.
		/// Для того, чтобы определить полностью ли синхронизированны локальные очки достижения и очки на сервере, необходимо проверить свойство Synchronized. 
		/// </summary>
		public int Score
		{
			get { return _localScore; }
			set { SetScore(DataSource.Local, value, true); }
		}

		/// <summary>
		/// Очки достижения с сервера (в диапазоне от 0 до 1000). Если значение не определено, возвращает -1.
		/// </summary>
		public int RemoteScore
		{
			get { return _remoteScore; }
		}

		/// <summary>
		/// Установка очков достижения до старта SDK.
		/// </summary>
		public void InitializeScore(int score)
		{
			// Throws if the SDK has already started.
			GameCenter.AssertStarted(false, true);
			SetScore(DataSource.Init, score, true);
		}

		/// <summary>
		/// The score is clamped to 0..MaxScore. A remote score is always stored, even when lower.
		/// The local score only ever goes up.
		/// </summary>
		internal void SetScore(DataSource source, int score, bool updateValue)
		{
			// check
			if (score > MaxScore)
				score = MaxScore;
			else if (score < 0)
				score = 0;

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
				// Handlers receive the incoming score, not the resulting local score. These differ
				// when a remote score is lower than the local one.
				OnScoreChanged(source, score);
				// Passing false to SetValue stops it from calling SetScore again, which would loop
				// between the two.
				if (updateValue)
					SetValue(source, ScoreToValue(score), false);
			}
		}

		protected virtual void OnScoreChanged(DataSource source, int score)
		{
		}

		#endregion

		#region Value

		/// <summary>
		/// Минимальное значение достижения
		/// </summary>
		public int MinValue
		{
			get { return _minValue; }
		}

		/// <summary>
		/// Максимальное значение достижения
		/// </summary>
		public int MaxValue
		{
			get { return _maxValue; }
		}

		/// <summary>
		/// Значение ачивки между минимальным и максимальным значением.  
		/// Для того, чтобы определить полностью ли синхронизированны локальные очки достижения и очки на сервере, необходимо проверить свойство Synchronized. 
		/// </summary>
		public int Value
		{
			get { return _value; }
			set { SetValue(DataSource.Local, value, true); }
		}

		/// <summary>
		/// Значение ачивки между минимальным и максимальным значением с сервера. 
		/// </summary>
		public int RemoteValue
		{
			get { return ScoreToValue(_remoteScore); }
		}

		/// <summary>
		/// Установка значения достижения до старта SDK.
		/// </summary>
		public void InitializeValue(int value)
		{
			GameCenter.AssertStarted(false, true);
			SetValue(DataSource.Init, value, true);
		}

		/// <summary>
		/// The value is clamped to min..max. On the remote path the remote score is recorded first,
		/// even if the value does not grow.
		/// </summary>
		internal void SetValue(DataSource source, int value, bool updateScore)
		{
			// check
			if (value > _maxValue)
				value = _maxValue;
			else if (value < _minValue)
				value = _minValue;

			bool changed = false;

			if (source == DataSource.Remote)
			{
				// first, set remote score
				SetScore(source, ValueToScore(value), false);

				if (value > _value)
				{
					_value = value;
					changed = true;
				}
			}
			else
			{
				if (value > _value)
				{
					_value = value;
					changed = true;
				}
			}

			if (changed)
			{
				// second, refresh local score
				if (updateScore)
					SetScore(source, ValueToScore(value), false);

				// raise events
				if (source != DataSource.Init)
				{
					OnValueChanged(source, value);
					GameCenter.OnAchievementChanged(this, source);
				}
			}
		}

		protected virtual void OnValueChanged(DataSource source, int value)
		{
		}

		#endregion

		#region Progress
		/// <summary>
		/// Прогресс ачивки между 0.0 и 1.0.
		/// Для того, чтобы определить полностью ли синхронизированны локальные очки достижения и очки на сервере, необходимо проверить свойство Synchronized. 
		/// </summary>
		public float Progress
		{
			get { return ValueToProgress(_value); }
			// Progress is stored through the integer value, so the range limits its precision.
			// Example: range 0..3, progress 0.5 gives value 1, which reads back as 0.333.
			set { SetValue(DataSource.Local, ProgressToValue(value), true); }
		}

		/// <summary>
		/// Прогресс ачивки между 0.0 и 1.0 с сервера.
		/// </summary>
		public float RemoteProgress
		{
			get { return ScoreToProgress(_remoteScore); }
		}

		/// <summary>
		/// Установка прогресса достижения до старта SDK.
		/// </summary>
		public void InitializeProgress(float progress)
		{
			GameCenter.AssertStarted(false, true);
			SetValue(DataSource.Init, ProgressToValue(progress), true);
		}

		internal void SetProgress(DataSource source, float progress)
		{
			SetValue(source, ProgressToValue(progress), true);
		}

		#endregion


		#region string format

		/// <summary>
		/// Формат строки object + id + значение + очки + очки (с сервера) + прогресс
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format("Achievement id={0} value={1} score={2} remoteScore={3} progress={4}", Identifier, _value, _localScore, _remoteScore, Progress);
		}

		#endregion
	}
}
