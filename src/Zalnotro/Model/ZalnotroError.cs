namespace Zalnotro.Model
{
    /// <summary>
    /// An error reported by the SDK. The native side sends the code as the ErrorCode's number.
    /// </summary>
    public class ZalnotroError
    {
        public enum ErrorCode
        {
            INTERNAL_ERROR,
            MEDIATION_ERROR,
            INITIALIZE_ERROR,
            SERVER_SETTING_ERROR,
            INVALID_REQUEST,
            NETWORK_ERROR,
            NO_FILL,
            TIME_LIMIT,
            UNKNOWN_ERROR
        }

        public ZalnotroError(ErrorCode code, string message)
        {
            this.Code = code;
            this.Message = message;
        }

        public ErrorCode Code { get; private set; }

        public string Message { get; private set; }

        public override string ToString()
        {
            return "ZalnotroError[" + this.Code + ": " + this.Message + "]";
        }
    }
}
