namespace Hive
{
	/// <summary>
	/// Logging level of the native plug-ins; the values are the native integers.
	/// </summary>
	public enum LogLevel
	{
		None,
		Error,
		Warning,
		Info,
		Verbose
	}
}
