namespace Hive.Application
{
	/// <summary>
	/// Settings of one service, kept in the application profile.
	/// </summary>
	public abstract class AppProfileExtension
	{
		/// <summary>
		/// Whether the extension may be disabled in the app profile.
		/// </summary>
		public abstract bool CanDisable { get; }
	}
}
