// Stand-in for the game server: registers the room logic of the I0 (M4) machines.
namespace StandIn.Rooms
{
	public class I0RoomsModule : IGameServerModule
	{
		public void Register(GameServer server)
		{
			server.RoomHandlers.Register("I0", room => new I0Room(room));
		}
	}
}
