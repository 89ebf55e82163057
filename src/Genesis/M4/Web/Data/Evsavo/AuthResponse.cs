/// <summary>
/// Return from login process.
/// </summary>
namespace Genesis.M4.Web.Data.Evsavo
{
	public class AuthResponse
	{		
		/// <summary>
		/// Read by both auth handlers; its Code decides success.
		/// </summary>
		public Authorization Auth;
	}
}
