namespace Hive.Application
{
	/// <summary>
	/// Base of every application profile. The game's start sets the profile it uses as Instance.
	/// </summary>
	public abstract class AppProfile
	{
		/// <summary>
		/// Application identifier in the store, such as "com.company.game".
		/// </summary>
		public string BundleId;

		/// <summary>
		/// Name of the product shown to the player.
		/// </summary>
		public string ProductName;

		/// <summary>
		/// Gets or sets the application profile in use.
		/// </summary>
		public static AppProfile Instance { get; set; }
	}
}
