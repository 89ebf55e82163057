namespace ELTATEC
{
    /// <summary>
    /// One transport of KLPClient. TryConnect returns at once; the outcome arrives as a Connected
    /// or ErrorConnect event.
    /// </summary>
    public interface IConnectionManager
    {
        bool TryConnect(string url);
        bool TryConnect(string[] urls);
        bool TryReconnect(string url);
        void TryClose(bool graceful);
        string CurrentScheme();
    }
}
