namespace ELTATEC
{
    /// <summary>
    /// Three vocabularies name these events: the library (Connected, ErrorConnect, RecvMessage...),
    /// the game connector (EventConnected, EventAnswerArrived...) and the session
    /// (Connected, Disconnect). Names for the same event share one value, so a failed connect
    /// (ErrorConnect) reaches the session as Disconnect and a received answer (RecvMessage) reaches
    /// the connector as EventAnswerArrived.
    /// </summary>
    public enum KLPEventType
    {
        Connected = 0,
        EventConnected = Connected,

        Disconnected = 1,
        EventDisconnected = Disconnected,
        Disconnect = Disconnected,
        ErrorConnect = Disconnected,

        ErrorRecv = 2,
        ErrorSend = ErrorRecv,
        EventExceptionDisconnected = ErrorRecv,

        RecvMessage = 3,
        EventAnswerArrived = RecvMessage,

        EventDataArrived = 4,
        EventDataStacked = 5,
    }
}
