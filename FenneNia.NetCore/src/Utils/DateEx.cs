/*
 * Converts between Unix-epoch counts and DateTime values.
 */
using System;

namespace FenneNia.NetCore.Utils
{
    public static class DateEx
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime UtcNow => DateTime.UtcNow;

        public static DateTime ToDateTimeFromMillisecondsSinceEpoch(this long milliseconds)
        {
            // Returns local time: 1500 gives the epoch plus 1.5 s, converted to the machine's time
            // zone.
            return Epoch.AddMilliseconds(milliseconds).ToLocalTime();
        }

        public static long ToSecondsSinceEpoch(this DateTime time)
        {
            // ToUniversalTime treats Unspecified times as local; fractional seconds are truncated,
            // so 1.9 s gives 1.
            return (long)(time.ToUniversalTime() - Epoch).TotalSeconds;
        }
    }
}
