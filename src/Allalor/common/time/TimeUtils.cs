/*
 * Converts between DateTime values and signed millisecond counts since the Unix epoch in UTC.
 */
using System;

namespace allalor.common.time {
  public static class TimeUtils
  {
    public static long CurrentTimeStamp {
      get {
        return DateTimeToTimeStamp( DateTime.UtcNow );
      }
    }

    public static long DateTimeToTimeStamp( DateTime time ) {
      // Convert.ToInt64 rounds fractional milliseconds to the nearest even value, so 1.5 ms gives
      // 2 and 2.5 ms also gives 2.
      double ts = (time.ToUniversalTime() - UNIX_EPOCH).TotalMilliseconds;
      return Convert.ToInt64(ts);
    }

    public static DateTime TimeStampToDateTime( long timeStamp ) {
      return UNIX_EPOCH.AddMilliseconds( timeStamp );
    }

    public static readonly DateTime UNIX_EPOCH = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
  }
}
