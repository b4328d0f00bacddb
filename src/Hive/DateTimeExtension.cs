using System;

namespace Hive
{
	public static class DateTimeExtension
	{
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Seconds from 1970-01-01 UTC to the date, taken in UTC.
		/// </summary>
		public static long ToUnixTimestamp(this DateTime date)
		{
			return (long)(date.ToUniversalTime() - Epoch).TotalSeconds;
		}
	}
}
