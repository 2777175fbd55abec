using System;

namespace Seldevel.WebInterface.Services
{
    /// <summary>
    /// Times as the web pages read them: milliseconds since 1970-01-01 UTC.
    /// </summary>
    public static class TimeConverter
    {
        public static long ToLong(DateTime time)
        {
            return (long)(time.ToUniversalTime() - DateTime.UnixEpoch).TotalMilliseconds;
        }
    }
}
