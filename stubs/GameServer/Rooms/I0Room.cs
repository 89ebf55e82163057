// Stand-in for the game server: the room of an I0 machine. The machine plays its spins at the M4 game
// service, which reports each paid one and its win here (OnM4Spin); the room answers join, sit-down and exit and
// sends the level and quest notices of those spins, and the lobby's broadcast of a mega win, as every slot room does
// (SlotRoom).
using EVDALIX.ELTATEC;

namespace StandIn.Rooms
{
	public class I0Room : SlotRoom
	{
		public I0Room(Room room) : base(room)
		{
		}

		/// <summary>An I0 machine sends the room no group of its own; its game group carries only the state requests.</summary>
		protected override GameAdlGroupID Group { get { return GameAdlGroupID.GAGID_Game; } }

		protected override void OnMachine(Account account, RoomFrame frame)
		{
		}

		/// <summary>A paid spin the M4 service played for the account seated here, and its win.</summary>
		public void OnM4Spin(Account account, long totalBet, long win)
		{
			if (account != this.Player)
				return;
			this.OnPaidSpin(account, totalBet);
			this.OnWin(account, totalBet, win);
		}
	}
}
