/*
 * Converts a count of milliseconds since the 1970 UTC epoch into local time. For example, 1000
 * becomes one second past the epoch before the shift to the local zone.
 */
using System;

namespace RentaBex.Common.Plugin.Utils.Extensions
{
	public static class DateTimeExtension
	{
		public static DateTime UnixTimeStampToDateTime(this DateTime dateTime, double unixTimeStamp)
		{
			DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
			dtDateTime = dtDateTime.AddMilliseconds(unixTimeStamp).ToLocalTime();

			return dtDateTime;
		}
	}
}
