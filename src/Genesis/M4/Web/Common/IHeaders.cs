/*
 * Names of the HTTP headers that carry the Genesis user id, partner token and token, plus the
 * standard content headers.
 */
using System;

namespace Genesis.M4.Web.Common
{
	public abstract class IHeaders	
	{
		public const string USER_ID_HEADER = "X-Genesis-UserId";

		public const string PARTNER_TOKEN_HEADER = "X-Genesis-PartnerToken";

		public const string TOKEN_HEADER = "X-Genesis-Token";

		public const string CONTENT_TYPE_HEADER = "Content-Type";

		public const string CONTENT_LENGTH_HEADER = "Content-Length";
	}
}
