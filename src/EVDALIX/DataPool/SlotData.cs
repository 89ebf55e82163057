/*
 * Describes one slot machine entry. Assigning Serial also derives GSSN and Category from it
 * through GameTools, so those two follow the serial unless they are set directly afterwards.
 */
using EVDALIX.Games;
using EVDALIX.ELTATEC;

namespace EVDALIX.DataPool
{
	///================================================
	/// Slot Data Class
	///================================================
	public sealed class SlotData
	{
		private string serial = string.Empty;

		public int Index					{ get; set; }
		public bool Available				{ get; set; }
		public uint Category				{ get; set; }
		public long MinBetMoney				{ get; set; }
		public long MaxBetMoney				{ get; set; }
		public int Level					{ get; set; }
		public bool Lock					{ get; set; }
		public bool Hot						{ get; set; }
		public bool New						{ get; set; }
		public NEMOGameSSN GSSN				{ get; set; }

		/// <summary>
		/// Serial (also sets GSSN and Category)
		/// </summary>
		public string Serial
		{
			get
			{
				return serial;
			}
			set
			{
				serial = value;
				// The empty default serial is never passed to these conversions, because they run
				// only when Serial is assigned.
				GSSN = GameTools.MachineToGSSN(serial);
				Category = GameTools.MachineToCategory(serial);
			}
		}
	}
}
