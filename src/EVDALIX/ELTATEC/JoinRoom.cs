/*
 * Asks the server to join an existing room by its ID, attaching a JSON object that describes the
 * current user and device. It sends the same user fields as CreateAndJoinRoom but no category or
 * room option. A field added to one of the two is not sent by the other.
 */
using EVDALIX.DataPool;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.ELTATEC
{
    public class JoinRoom : KLPMessageHandler<JoinRoom>
    {
		public override void OnInitialize()
		{
			this.reqMessageType = global::ELTATEC.ReqMessageType.ReqJoinRoom;
			this.ansMessageType = global::ELTATEC.AnsMessageType.AnsJoinRoom;

			base.OnInitialize();
		}

		public void Request(long roomID)
		{
			var userInfo = new Dictionary<string, object>();
            userInfo.Add("GSN", DataPool.MyInfo.Instance.GSN);
            userInfo.Add("deviceInfo",		DataPool.ClientInfo.Instance.DeviceInfo);
          		userInfo.Add("UID",				DataPool.MyInfo.Instance.UID);
            userInfo.Add("balance",			DataPool.MyInfo.Instance.Balance);
			userInfo.Add("nickName",		DataPool.MyInfo.Instance.NickName);
			userInfo.Add("userType",		DataPool.MyInfo.Instance.UserType);
			userInfo.Add("profileImage",	DataPool.MyInfo.Instance.ProfileImage);
			userInfo.Add("platformType",	DataPool.ClientInfo.Instance.PlatformType);
			userInfo.Add("serviceType",		(int)DataPool.ClientInfo.Instance.ServiceType);
			userInfo.Add("publicIP",		DataPool.ClientInfo.Instance.ExternalIP);
		    userInfo.Add("deviceID",        DataPool.ClientInfo.Instance.DeviceID);
			userInfo.Add("passKey",         DataPool.ClientInfo.Instance.ReadyPassKey);
			// Sent as 1 or 0 rather than as a JSON boolean, the same as in CreateAndJoinRoom.
			userInfo.Add("bypassSlotMaintenance", (Environment.Instance.BypassSlotMaintenance ? 1 : 0));

			var jj = new global::ELTATEC.ReqJoinRoom();
			jj.RoomID = roomID;
			// The whole dictionary becomes one JSON string in the UserInfo field.
			jj.UserInfo = MiniJSON.Json.Serialize(userInfo);

			Request(jj);
        }
    }
}
