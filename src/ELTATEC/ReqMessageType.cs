namespace ELTATEC
{
	/// <summary>
	/// Request kinds. Names are the Thrift type names without the leading "k" (EnumConverter maps by name).
	/// </summary>
	public enum ReqMessageType
	{
		// client_to_user_gateway
		ReqVersion = 1,
		ReqLogin,
		ReqLogout,
		ReqCreateAndJoinRoom,
		ReqJoinRoom,
		ReqRandomJoinRoom,
		ReqLeaveRoom,

		// client_to_lobby
		ReqCategoryList = 101,
		ReqSearchRoom,
		ReqRoomInfoList,
		ForwardToLobbyContents,

		// client_to_room
		ForwardToRoomContents = 201,

		// client_to_web_gateway
		ReqBribevelBusinessContents = 301,

		// contents_to_contents
		ForwardToObject = 401,

		// client_to_friends
		ReqUserLocations = 501,
		ReqFriendLocations,
		ReqUpdateFriends,
		ReqAddFriends,
		ReqRemoveFriends,

		// Game-side names of handlers that only receive (never sent).
		ReqAlive = 1001,
		ReqForwardToRoomContentsReq,
		ReqForwardToObjectReq,
	}
}
