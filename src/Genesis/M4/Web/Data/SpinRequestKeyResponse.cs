/*
 * JSON response body with a single Key string.
 */
namespace Genesis.M4.Web.Data
{
	public class SpinRequestKeyResponse
	{
		public string Key;
	}
}
