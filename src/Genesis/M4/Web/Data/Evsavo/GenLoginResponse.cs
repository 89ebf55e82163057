/*
 * OnGenesisLogin reads Ott from this as the session token.
 */
namespace Genesis.M4.Web.Data.Evsavo
{
	public class GenLoginResponse
	{	
		public string Ott;
	}
}
