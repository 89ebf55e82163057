/*
 * Asks the server to create a room and join it. The request carries the room's KLP category, its
 * game option and a JSON object describing the current user and device, taken from the MyInfo and
 * ClientInfo singletons.
 */
using EVDALIX.DataPool;
using EVDALIX.Games;
using System;
using System.Collections.Generic;

namespace EVDALIX.ELTATEC
{
    public class CreateAndJoinRoom : KLPMessageHandler<CreateAndJoinRoom>
    {
		public override void OnInitialize()
		{
			this.reqMessageType = global::ELTATEC.ReqMessageType.ReqCreateAndJoinRoom;
			this.ansMessageType = global::ELTATEC.AnsMessageType.AnsCreateAndJoinRoom;

			base.OnInitialize();
		}

		public void Request(int GSSN, int category)
		{
			var userInfo = new Dictionary<string, object>();
			userInfo.Add("GSN",				DataPool.MyInfo.Instance.GSN);
			userInfo.Add("deviceInfo",		DataPool.ClientInfo.Instance.DeviceInfo);
			userInfo.Add("UID",				DataPool.MyInfo.Instance.UID);
			userInfo.Add("balance",			DataPool.MyInfo.Instance.Balance);
            userInfo.Add("nickName",        DataPool.MyInfo.Instance.NickName);
            userInfo.Add("userType",        DataPool.MyInfo.Instance.UserType);
            userInfo.Add("profileImage",    DataPool.MyInfo.Instance.ProfileImage);
            userInfo.Add("platformType",    DataPool.ClientInfo.Instance.PlatformType);
            userInfo.Add("serviceType",     (int)DataPool.ClientInfo.Instance.ServiceType);
            userInfo.Add("publicIP",        DataPool.ClientInfo.Instance.ExternalIP);
            userInfo.Add("deviceID",        DataPool.ClientInfo.Instance.DeviceID);
            userInfo.Add("passKey",        DataPool.ClientInfo.Instance.ReadyPassKey);
            // Sent as the integer 1 or 0, not as a JSON boolean.
            userInfo.Add("bypassSlotMaintenance", (Environment.Instance.BypassSlotMaintenance ? 1 : 0));

			var ccc = new global::ELTATEC.ReqCreateAndJoinRoom();
			// The GSSN and category pair is turned into a machine serial and then packed into the
			// KLP category number; see KLPCategory.
			ccc.CategoryID = KLPCategory.RoomIDToKLPCategory(GSSN, category);
			ccc.RoomOption = GameTools.GameOption((uint)GSSN);
            // MiniJSON turns the dictionary into one JSON object string. Each key is added only
            // once, because Dictionary.Add throws on a repeated key.
            ccc.UserInfo = MiniJSON.Json.Serialize(userInfo);

			Request(ccc);
        }
    }
}
