using System;

namespace Jalbelio.Utils
{
	/// <summary>
	/// Unix time of the device's clock, in seconds and in milliseconds.
	/// </summary>
	public static class DateTimeUtil
	{
		public static int GetUnixTimestamp()
		{
			return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		public static long GetUnixTimestampMillis()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}
	}
}
