/*
 * Fields that mirror the Torbetia login and join form fields, such as route, acc_token and s_key.
 */
using System;

namespace Genesis.M4.Web.Data.Evsavo
{
	public class AuthRequest
	{
		public string Route;
		public Int64 ClientId;
		public string AccToken;
		public string DToken;
		public string RootYn;
		public string Device;
		public string SKey;
		public string LocTime;
		public string Platform;
		public string AppVersion;		
	}
}
