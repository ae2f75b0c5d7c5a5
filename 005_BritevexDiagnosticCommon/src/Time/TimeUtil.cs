/*
 * Returns the current time converted from UTC into the time zone named by the TimeZone
 * configuration value, which the static constructor reads once.
 */
using System;


namespace Britevex.Diagnostic.Common.Time
{
    public class TimeUtil
    {
        private static string TimeZone;

        static TimeUtil()
        {
            TimeZone = ConfigUtil.Get("TimeZone");
        }

        public static DateTime GetDateTime()
        {
            TimeZoneInfo info = TimeZoneInfo.FindSystemTimeZoneById(TimeZone);
            DateTime dtn = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, info);
            return dtn;
        }
    }
}
