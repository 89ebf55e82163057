// Stand-in for the game server: one room of the room server.
using System.Collections.Generic;

namespace StandIn
{
	public class Room
	{
		public readonly GameServer Server;
		public readonly long Id;
		/// <summary>KLP category id: machine digit * 10000 + machine letter * 100 + slot category.</summary>
		public readonly int CategoryId;
		public readonly int MaxUsers;
		public readonly byte[] Option;
		public readonly List<Account> Members = new List<Account>();
		/// <summary>game_type of the search condition that made the room (0 when none).</summary>
		public int GameType;
		public IRoomHandler Handler;
		/// <summary>Room_contents_data of the lobby's room lists; the handler may set it.</summary>
		public byte[] ContentsData;

		public Room(GameServer server, long id, int categoryId, int maxUsers, byte[] option)
		{
			this.Server = server;
			this.Id = id;
			this.CategoryId = categoryId;
			this.MaxUsers = maxUsers;
			this.Option = option;
		}

		/// <summary>Machine of the category, e.g. "B3" for 30207.</summary>
		public string Machine
		{
			get { return RoomHandlers.MachineOf(this.CategoryId); }
		}

		public bool IsFull
		{
			get { return this.Members.Count >= this.MaxUsers; }
		}

		/// <summary>Room contents to one member (ForwardFromRoomContents).</summary>
		public void Send(Account account, byte[] contents)
		{
			if (account.Session != null)
				account.Session.SendRoomContents(contents);
		}

		/// <summary>Room contents to every member but except.</summary>
		public void Broadcast(byte[] contents, Account except = null)
		{
			foreach (Account member in this.Members)
			{
				if (member != except)
					this.Send(member, contents);
			}
		}
	}
}
