namespace Genesis.M4.Web.Client
{
    /// <summary>
    /// Kind of a failed post: a settlement call or any other.
    /// </summary>
    public enum ErrorCode
    {
        General,
        Settlement,
    }
}
