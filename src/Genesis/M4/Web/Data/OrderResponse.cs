/*
 * JSON response body with a single Order string field.
 */
namespace Genesis.M4.Web.Data
{
	public class OrderResponse
	{
		public string Order;
	}
}
