namespace Hive.GameCenter
{
	/// <summary>
	/// Базовый класс для достижений и таблиц рекордов.
	/// </summary>
	public abstract class GcObject
	{
		/// <summary>
		/// Строковый идентификатор
		/// </summary>
		public readonly string Identifier;

		/// <summary>
		/// Совпадают ли локальные данные с данными на сервере
		/// </summary>
		public abstract bool Synchronized { get; }

		/// <summary>
		/// Identifier is fixed for the lifetime of the object.
		/// </summary>
		public GcObject(string identifier)
		{
			Identifier = identifier;
		}
	}
}
