namespace ELTATEC
{
    /// <summary>
    /// Keys of KLPClient.SetOptions.
    /// </summary>
    public enum KLPLibraryOptionKeys
    {
        KeepAliveTimeOut,
        ShowLogs,
    }
}
