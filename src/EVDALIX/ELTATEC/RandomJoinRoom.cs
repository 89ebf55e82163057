/*
 * Builds and sends a request to join a random room, asking for one to be created if none matches.
 * The local player's profile and client details go into a JSON user-info string, and the game id
 * and category go into a pipe-delimited search condition. The finished request is handed to the
 * shared message-handler base. OnInitialize binds the request and answer message types used by
 * that base.
 */
using System;
using System.Collections.Generic;
using EVDALIX.DataPool;
using ELTATEC;
using MiniJSON;
using EVDALIX.Games;

namespace EVDALIX.ELTATEC
{
    public class RandomJoinRoom : KLPMessageHandler<RandomJoinRoom>
	{
		public RandomJoinRoom()
			: base()
		{
		}

		public override void OnInitialize()
		{
			// Both message types are assigned before base.OnInitialize is called, so they are
			// already set when the base runs its own initialization.
			this.reqMessageType = ReqMessageType.ReqRandomJoinRoom;
			this.ansMessageType = AnsMessageType.AnsRandomJoinRoom;

			base.OnInitialize();
		}

		public void Request(int GSSN, int category)
		{
			Dictionary<string, object> customData = new Dictionary<string, object>() {
				{ "GSN", MyInfo.Instance.GSN },
				{ "deviceInfo", ClientInfo.Instance.DeviceInfo },
				{ "UID", MyInfo.Instance.UID },
				{ "balance", MyInfo.Instance.Balance },
				{ "nickName", MyInfo.Instance.NickName },
				{ "userType", MyInfo.Instance.UserType },
				{ "profileImage", MyInfo.Instance.ProfileImage },
				{ "platformType", ClientInfo.Instance.PlatformType },
				{ "serviceType", (int)ClientInfo.Instance.ServiceType },
				{ "publicIP", ClientInfo.Instance.ExternalIP },
				{ "deviceID", ClientInfo.Instance.DeviceID },
				{ "passKey", ClientInfo.Instance.ReadyPassKey },
				{ "bypassSlotMaintenance", (Environment.Instance.BypassSlotMaintenance) ? 1 : 0 }
			};

			// Fields are key=value pairs separated by '|'; for example, GSSN 5 with a mapped
			// category of 12 gives
			// "ver2|type=default|game_type=5|category_id=12|dll_ver=1708162352|max_users=1".
			string condition = string.Format("ver2|type=default|game_type={0}|category_id={1}|dll_ver={2}|max_users={3}", GSSN, KLPCategory.RoomIDToKLPCategory(GSSN, category), 1708162352, 1);
			global::ELTATEC.ReqRandomJoinRoom request = new global::ELTATEC.ReqRandomJoinRoom();
			// Uses the same GSSN/category mapping as the search condition, so both describe the
			// same category.
			request.CategoryID = (CategoryID)KLPCategory.RoomIDToKLPCategory(GSSN, category);
			request.UserInfo = Json.Serialize(customData);
			request.SearchCondition = condition;
			request.RoomOption = GameTools.GameOption((uint)GSSN);
			request.AutoCreate = true;

			base.Request(request);
		}
	}
}
