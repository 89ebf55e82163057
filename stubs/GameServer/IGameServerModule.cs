// Stand-in for the game server: extension point of the stand-in (see GameServer).
namespace StandIn
{
	/// <summary>
	/// Any class implementing this (with a parameterless constructor) is made once per GameServer and
	/// registers its HTTP routes, contents commands and room handlers.
	/// </summary>
	public interface IGameServerModule
	{
		void Register(GameServer server);
	}
}
