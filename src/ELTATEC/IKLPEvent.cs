namespace ELTATEC
{
    /// <summary>
    /// Read side of KLPEvent: what PopEvent hands to the game.
    /// </summary>
    public interface IKLPEvent
    {
        KLPEventType EventType { get; }
        KLPConnected Connected { get; }
        KLPError Error { get; }
        IAnswer Message { get; }
    }
}
