namespace ELTATEC
{
    /// <summary>
    /// The public face of KLPClient, the one the game and OptUnity hold.
    /// </summary>
    public interface IKLPClient
    {
        bool Connect(string ip, int port);
        bool Connect(string[] ipList, int port);
        bool Connect(string url);
        bool Connect(string[] urls);
        bool Send(IRequest request);
        IKLPEvent PopEvent();
        void Close(bool graceful);
        void Pause(double pingAliveSeconds);
        void Pause(double pingAliveSeconds, KLPEventCallback callback);
        void Resume();
    }
}
