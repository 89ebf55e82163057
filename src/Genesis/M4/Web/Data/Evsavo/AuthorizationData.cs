/*
 * User data from a successful Torbetia auth; EvsaVoClient copies AccToken, Usn, UsrId, Nickname,
 * MemType and ImgUrl and leaves the rest.
 */
using System;

namespace Genesis.M4.Web.Data.Evsavo
{
	public class AuthorizationData
	{
		public string AccToken;

		public Int64 Usn;

		public string UsrId;

		public string Nickname;


		public string MemType;

		public string ImgUrl;

		public string Msg;

		public bool IsReg;

		public Int64 AcctokenRandom;

		public Int64 AcctokenNow;

		public string AcctokenSave;

		public Int64 FbId;

		public string NationEng;

		public string NationCode;

		public string PushReceive;

	}
}
