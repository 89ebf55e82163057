// Stand-in for the game server: the room server's game logic, filled by the games (see IRoomHandler).
using System;
using System.Collections.Generic;

namespace StandIn
{
	/// <summary>
	/// Game logic of one room. ForwardToRoomContents payloads of its members arrive in OnContents;
	/// answers go out with room.Send / room.Broadcast. Called under GameServer.Sync.
	/// </summary>
	public interface IRoomHandler
	{
		void OnJoin(Room room, Account account);
		void OnContents(Room room, Account account, byte[] contents);
		void OnLeave(Room room, Account account);
	}

	/// <summary>
	/// Machine ("A0", "B3"...) to a factory making the handler of each new room of that machine;
	/// "*" is the fallback. A room without a handler drops its contents.
	/// </summary>
	public class RoomHandlers
	{
		readonly Dictionary<string, Func<Room, IRoomHandler>> factories = new Dictionary<string, Func<Room, IRoomHandler>>();

		public void Register(string machine, Func<Room, IRoomHandler> factory)
		{
			this.factories[machine] = factory;
		}

		public IRoomHandler Create(Room room)
		{
			Func<Room, IRoomHandler> factory;
			if (this.factories.TryGetValue(room.Machine, out factory) || this.factories.TryGetValue("*", out factory))
				return factory(room);
			return null;
		}

		/// <summary>The letter and digit packed in a KLP category id (KLPCategory.MachineToKLPCategory).</summary>
		public static string MachineOf(int categoryId)
		{
			int letter = (categoryId / 100) % 100;
			int digit = categoryId / 10000;
			return ((char)('A' + letter - 1)).ToString() + digit;
		}
	}
}
