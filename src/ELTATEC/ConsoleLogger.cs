using System;

namespace ELTATEC
{
    /// <summary>
    /// Writes to standard output, a line each, tagged with the time and the level.
    /// </summary>
    public class ConsoleLogger : Logger
    {
        public override void PrintLog(LogLevel level, string log)
        {
            Console.WriteLine("[KLP " + DateTime.Now.ToString("HH:mm:ss.fff") + " " + level + "] " + log);
        }
    }
}
