namespace ELTATEC
{
    /// <summary>
    /// Code and text of an error event; the code is the socket error code when there is one.
    /// </summary>
    public struct KLPError
    {
        public int code;
        public string msg;
    }
}
