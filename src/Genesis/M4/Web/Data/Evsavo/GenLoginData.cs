/*
 * User number, platform and room id; RoomId uses the JSON key roomId.
 */
using System;
using Newtonsoft.Json;

namespace Genesis.M4.Web.Data.Evsavo
{
	public class GenLoginData
	{
		public Int64 Usn;

		public string Platform;

		[JsonProperty("roomId")]
		public Int64 RoomId;
	}
}
