using System.Collections.Generic;

namespace ELTATEC
{
    /// <summary>
    /// Hands each line that passes its own level to every registered logger whose level it also
    /// passes; at Print every registered logger gets every line.
    /// </summary>
    public class CompositeLogger : Logger
    {
        List<Logger> loggers = new List<Logger>();
        object loggersLock = new object();

        public void AddLogger(Logger logger)
        {
            lock (loggersLock)
            {
                if (!loggers.Contains(logger))
                    loggers.Add(logger);
            }
        }

        public void RemoveLogger(Logger logger)
        {
            lock (loggersLock)
            {
                loggers.Remove(logger);
            }
        }

        public override void PrintLog(LogLevel level, string log)
        {
            Logger[] targets;
            lock (loggersLock)
            {
                targets = loggers.ToArray();
            }

            foreach (Logger logger in targets)
            {
                if (LogLevel == LogLevel.Print || level >= logger.LogLevel)
                    logger.PrintLog(level, log);
            }
        }
    }
}
