/*
 * Returns true once at least milliSeconds have passed since startTime, measured on the local
 * clock.
 */
using System;

namespace ELTATEC
{
    public static class Utils
    {
        public static bool IsExpiredMilliSecondsFromNow(DateTime startTime, int milliSeconds)
        {
            return (DateTime.Now - startTime).TotalMilliseconds >= milliSeconds;
        }
    }
}
