namespace ELTATEC
{
    /// <summary>
    /// From the most to the least verbose. Print lets every line through, whatever the level of the
    /// loggers under a CompositeLogger.
    /// </summary>
    public enum LogLevel
    {
        Print = 0,
        TRACE = 1,
        DEBUG = 2,
        INFO = 3,
        WARNING = 4,
        ERROR = 5,
        NONE = 6,
    }
}
