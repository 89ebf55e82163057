// Stand-in for the game server: registers the room logic of the line-slot machine B0.
namespace StandIn.Rooms
{
	public class B0RoomsModule : IGameServerModule
	{
		public void Register(GameServer server)
		{
			server.RoomHandlers.Register("B0", room => new B0Room(room));
		}
	}
}
