// Stand-in for the game server: registers the room logic of the UGUI event machines F0 and H0.
namespace StandIn.Rooms
{
	public class EventRoomsModule : IGameServerModule
	{
		public void Register(GameServer server)
		{
			server.RoomHandlers.Register("F0", room => new F0Room(room));
			server.RoomHandlers.Register("H0", room => new H0Room(room));
		}
	}
}
