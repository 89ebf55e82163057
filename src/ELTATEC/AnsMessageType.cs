namespace ELTATEC
{
	/// <summary>
	/// Answer and notice kinds. Names are the Thrift type names without the leading "k" (EnumConverter maps
	/// by name). The game-side names at the end share the value of the library message they stand for.
	/// </summary>
	public enum AnsMessageType
	{
		// user_gateway_to_client
		AnsVersion = 1,
		AnsLogin,
		AnsLogout,
		ErrorForwardMessage,
		AnsCreateAndJoinRoom,
		AnsJoinRoom,
		AnsRandomJoinRoom,
		AnsLeaveRoom,
		NtfLeaveRoom,
		NtfLogout,
		NtfLoginComplete,
		NtfNotice,

		// lobby_to_client
		AnsCategoryList = 101,
		AnsSearchRoom,
		AnsRoomInfoList,
		ForwardFromLobbyContents,

		// room_to_client
		ForwardFromRoomContents = 201,

		// web_gateway_to_client
		AnsBribevelBusinessContents = 301,
		NtfBribevelBusinessContents,

		// contents_to_contents
		ForwardFromObject = 401,

		// friends_to_client
		AnsUserLocations = 501,
		AnsFriendLocations,
		AnsUpdateFriends,
		AnsAddFriends,
		AnsRemoveFriends,

		// Game-side names.
		AnsLoginCompleteNtf = NtfLoginComplete,
		AnsLogoutNtf = NtfLogout,
		AnsLeaveRoomNtf = NtfLeaveRoom,
		AnsNoticeNtf = NtfNotice,
		AnsBribevelBusinessContentsNtf = NtfBribevelBusinessContents,
		AnsForwardToRoomContentsReq = ForwardFromRoomContents,
		AnsForwardToObjectReq = ForwardFromObject,
	}
}
