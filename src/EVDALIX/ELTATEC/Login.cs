/*
 * Sends the login request. Its member data is a JSON object holding platform and version, access
 * token, kick flag, app ID, device udid and a nested command object, all prefixed with "ver2|".
 */
using EVDALIX.DataPool;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.ELTATEC
{
    public class Login : KLPMessageHandler<Login>
    {
		public override void OnInitialize()
		{
			this.reqMessageType = global::ELTATEC.ReqMessageType.ReqLogin;
			this.ansMessageType = global::ELTATEC.AnsMessageType.AnsLogin;

			base.OnInitialize();
		}

        public void Request(bool kickout)
        {
			var commandParam = new Dictionary<string, object>();
			commandParam.Add("type", "security_pw");
			commandParam.Add("password", string.Empty);

		    var memberInfo = new Dictionary<string, object>();
		    // The platform type and the version are joined with no separator between them.
		    memberInfo.Add("param_1",	string.Format("{0}{1}", DataPool.ClientInfo.Instance.PlatformType, Environment.Instance.Version));
			memberInfo.Add("selledor", MyInfo.Instance.AccessToken);
			// Sent as the string "yes" or "no", not as a boolean.
			memberInfo.Add("asset_req_kick", kickout ? "yes" : "no");
			memberInfo.Add("app_id", SelleDor.Unity.SelleDorSettings.BribevelAppId);
			memberInfo.Add("udid", SelleDor.Unity.PPPlugController.Instance.GetInfoFromDevice("udid"));
			memberInfo.Add("command", commandParam);

			var login = new global::ELTATEC.ReqLogin();
			// The "ver2|" prefix comes before the JSON text, so this field as a whole is not plain
			// JSON.
			login.MemberInfo = "ver2|" + MiniJSON.Json.Serialize(memberInfo);
			login.MembershipType = global::ELTATEC.MembershipType.BribevelLoginYYYYMMDD;
			login.SSN = global::ELTATEC.SSN.Selledor2;

			Request(login);
        }
    }
}
