/*
 * JSON response body holding only a user id string.
 */
namespace Genesis.M4.Web.Data
{
	public class UserIdResponse
	{
		public string UserId;
	}
}
