namespace EVDALIX.UI.CommonSlot
{
    /// <summary>
    /// Result codes of the platform auth answers (Authorization.Code).
    /// </summary>
    public static class ResultCode
    {
        public const long SUCCEEDED = 0;
    }
}
