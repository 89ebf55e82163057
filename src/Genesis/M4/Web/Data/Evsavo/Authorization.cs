/*
 * Code is compared with ResultCode.SUCCEEDED, and Body holds the user data.
 */
using System;

namespace Genesis.M4.Web.Data.Evsavo
{
	public class Authorization
	{
		public Int64 Code;

		public AuthorizationData Body;
	}
}
