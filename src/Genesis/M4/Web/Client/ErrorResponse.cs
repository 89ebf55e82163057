/*
 * Describes an error by an ErrorCode, a Path string and a Reason string.
 */
namespace Genesis.M4.Web.Client
{
    public class Error
    {
        public ErrorCode ErrorCode;
        public string Path;
        public string Reason;
    }

}
