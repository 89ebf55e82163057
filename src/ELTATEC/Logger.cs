/*
 * Base class for loggers. Subclasses implement PrintLog only; Log and the per-level shortcuts
 * (Trace to Error) send everything through one threshold check against the LogLevel property,
 * which can be changed at any time.
 */
namespace ELTATEC
{
    /// <summary>
    /// A line is printed when its level is at least LogLevel.
    /// </summary>
    public abstract class Logger
    {
        /// <summary>
        /// The default threshold is INFO, so Trace and Debug calls are dropped until LogLevel is
        /// lowered.
        /// </summary>
        LogLevel logLevel = LogLevel.INFO;

        public LogLevel LogLevel
        {
            get { return logLevel; }
            set { logLevel = value; }
        }

        public abstract void PrintLog(LogLevel level, string log);

        public void Log(LogLevel level, string log)
        {
            // Compares the enum's underlying values, so the declared order of LogLevel decides
            // which levels pass.
            if (level >= logLevel)
                PrintLog(level, log);
        }

        public void Trace(string log)
        {
            Log(LogLevel.TRACE, log);
        }

        public void Debug(string log)
        {
            Log(LogLevel.DEBUG, log);
        }

        public void Info(string log)
        {
            Log(LogLevel.INFO, log);
        }

        public void Warning(string log)
        {
            Log(LogLevel.WARNING, log);
        }

        public void Error(string log)
        {
            Log(LogLevel.ERROR, log);
        }
    }
}
