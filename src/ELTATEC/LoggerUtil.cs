using System;

namespace ELTATEC
{
    public static class LoggerUtil
    {
        /// <summary>
        /// Names of LogLevel in any case ("PRINT", "debug", "Warning"); anything else gives INFO.
        /// </summary>
        public static LogLevel ParseLogLevel(string logLevel)
        {
            LogLevel level;
            if (!String.IsNullOrEmpty(logLevel) && Enum.TryParse<LogLevel>(logLevel.Trim(), true, out level))
                return level;
            return LogLevel.INFO;
        }
    }
}
