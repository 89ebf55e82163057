namespace EVDALIX.Games
{
	/// <summary>
	/// Tags of the room group (GameAdlGroupID.GAGID_Room). Requests and answers share one list;
	/// GameMain sends tag 3 (sit down) and tag 6 (exit).
	/// </summary>
	public class RoomADL
	{
		public enum TAGID
		{
			_NtfError = 0,
			_RoomInfo_OnJoin = 1,
			_SitDownReject = 2,
			_SitDown_Req_Tag = 3,
			_PlayerInfo_OnSitDown = 4,
			_NtfStandUp = 5,
			_ExitStandUp_Req_Tag = 6,
			_RoomJoinNtf = 7,
			_DisconnectPlayer = 8,
			_ReconnectPlayer = 9,
			_Exit = 10,
			_NtfRegistExitStandUp = 11,
			_RoomExitNtf = 12,
			_ForceExit = 13,
			_MISMATCH_VERSION = 14,
			_ChangeMoneyNtfFromBilling = 15,
			_OCCUR_EXTMONEY = 16,
			_PlayerInfoOnStandUpDBSAVE = 17,
			_PMS_NOTICE = 18,
			_SLOT_MAINTENANCENOTICE = 19,
		}

		/// <summary>
		/// Protocol hash the client sends with a request; the server refuses a join whose hash differs
		/// (TAGID._MISMATCH_VERSION).
		/// </summary>
		public enum HASH
		{
			_RoomInfo_OnJoin = 0x2A17,
		}
	}
}
