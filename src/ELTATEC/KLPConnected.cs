namespace ELTATEC
{
    /// <summary>
    /// The address a Connected event was made to.
    /// </summary>
    public struct KLPConnected
    {
        public string host;
        public int port;
    }
}
