// Stand-in for the game server: the state it keeps per account (partial: others add members).
using System;
using System.Collections.Generic;

namespace StandIn
{
	public partial class Account
	{
		/// <summary>Login key: the platform access token, else the device udid.</summary>
		public string Key;
		public long Gsn;
		public long Balance;
		public string NickName = "";
		/// <summary>Last UserInfo JSON sent with a room request.</summary>
		public string UserInfo = "";
		public HashSet<long> Friends = new HashSet<long>();
		/// <summary>The live gateway session, null while offline.</summary>
		public KlpSession Session;
		public Room Room;
		/// <summary>End of the pause the client announced (NtfPause); the seat is kept until then.</summary>
		public DateTime PausedUntil = DateTime.MinValue;
	}
}
