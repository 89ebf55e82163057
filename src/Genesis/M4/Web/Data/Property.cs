/*
 * One name-value pair, as used for login properties.
 */
namespace Genesis.M4.Web.Data
{
	public class Property
	{
		public string Name;

		public string Value;
	}
}
