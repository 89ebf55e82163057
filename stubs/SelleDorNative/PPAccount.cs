// Stand-in for the platform's member accounts (the sign-in platform behind com.selledor.unity3d.PPFacadeWrapper): the
// account of a device is made from its device id, and its access token is signed so that a server stand-in can check a
// token and read the member id back (IsValid) without shared state.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace SelleDorNative
{
	public sealed class PPAccount
	{
		static readonly byte[] signingKey = Encoding.UTF8.GetBytes("selledor-stand-in-token");

		public long MemberId { get; private set; }
		public string AccessToken { get; private set; }
		public string Nickname { get; private set; }
		public string ProfileImageUrl { get { return string.Empty; } }

		/// <summary>The guest account of a device: the same device id always gives the same member.</summary>
		public static PPAccount ForDevice(string deviceId)
		{
			byte[] h = SHA256.HashData(Encoding.UTF8.GetBytes("member:" + deviceId));
			long memberId = 1000000000L + (long)(BitConverter.ToUInt64(h, 0) % 9000000000UL);
			return new PPAccount { MemberId = memberId, AccessToken = TokenFor(memberId), Nickname = "Guest" + (memberId % 100000).ToString("D5") };
		}

		/// <summary>"PP.&lt;member id&gt;.&lt;signature&gt;".</summary>
		public static string TokenFor(long memberId)
		{
			return "PP." + memberId + "." + Sign(memberId);
		}

		/// <summary>True for a token this platform issued; memberId is the member it was issued to.</summary>
		public static bool IsValid(string accessToken, out long memberId)
		{
			memberId = 0;
			if (string.IsNullOrEmpty(accessToken)) return false;
			string[] parts = accessToken.Split('.');
			if (parts.Length != 3 || parts[0] != "PP" || !long.TryParse(parts[1], out long id)) return false;
			if (!CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(parts[2]), Encoding.ASCII.GetBytes(Sign(id)))) return false;
			memberId = id;
			return true;
		}

		static string Sign(long memberId)
		{
			return Convert.ToHexString(HMACSHA256.HashData(signingKey, Encoding.UTF8.GetBytes(memberId.ToString()))).Substring(0, 32).ToLowerInvariant();
		}

		internal Dictionary<string, object> ToMember()
		{
			return new Dictionary<string, object>
			{
				{ "member_id", this.MemberId },
				{ "nickname", this.Nickname },
				{ "email", string.Empty },
				{ "profile_img_url", this.ProfileImageUrl },
			};
		}
	}
}
