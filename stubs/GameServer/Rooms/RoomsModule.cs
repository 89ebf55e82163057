// Stand-in for the game server: registers the room logic of the line-slot machines A0, C0 and D0.
namespace StandIn.Rooms
{
	public class RoomsModule : IGameServerModule
	{
		public void Register(GameServer server)
		{
			server.RoomHandlers.Register("A0", room => new A0Room(room));
			server.RoomHandlers.Register("C0", room => new C0Room(room));
			server.RoomHandlers.Register("D0", room => new D0Room(room));
		}
	}
}
