namespace ELTATEC
{
	/// <summary>
	/// Datagram categories. Each name is the Thrift name without its leading "k" (EnumConverter maps by name).
	/// </summary>
	public enum MessageCategory
	{
		ClientToUserGateway = 1,
		UserGatewayToClient = 2,
		ClientToLobby = 3,
		LobbyToClient = 4,
		ClientToRoom = 5,
		RoomToClient = 6,
		ClientToWebGateway = 7,
		WebGatewayToClient = 8,
		ContentsToContents = 9,
		ClientToFriends = 10,
		FriendsToClient = 11,
	}
}
