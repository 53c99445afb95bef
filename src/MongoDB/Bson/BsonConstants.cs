using System;

namespace MongoDB.Bson
{
    /// <summary>
    /// Defines some BSON constants.
    /// </summary>
    public static class BsonConstants
    {
        #region static fields

        private static readonly long __dateTimeMaxValueMillisecondsSinceEpoch;
        private static readonly long __dateTimeMinValueMillisecondsSinceEpoch;
        private static readonly DateTime __unixEpoch;

        #endregion

        #region constructors

        static BsonConstants()
        {
            __unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            __dateTimeMaxValueMillisecondsSinceEpoch = (DateTime.MaxValue - __unixEpoch).Ticks / 10000;
            __dateTimeMinValueMillisecondsSinceEpoch = (DateTime.MinValue - __unixEpoch).Ticks / 10000;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the DateTimeMaxValue (expressed as milliseconds since the Unix epoch).
        /// </summary>
        public static long DateTimeMaxValueMillisecondsSinceEpoch
        {
            get { return __dateTimeMaxValueMillisecondsSinceEpoch; }
        }

        /// <summary>
        /// Gets the DateTimeMinValue (expressed as milliseconds since the Unix epoch).
        /// </summary>
        public static long DateTimeMinValueMillisecondsSinceEpoch
        {
            get { return __dateTimeMinValueMillisecondsSinceEpoch; }
        }

        /// <summary>
        /// Gets the Unix epoch.
        /// </summary>
        public static DateTime UnixEpoch
        {
            get { return __unixEpoch; }
        }

        #endregion
    }
}
