namespace ELTATEC
{
	/// <summary>
	/// One room of a lobby search or room list answer.
	/// </summary>
	public class RoomInfo
	{
		public CategoryID CategoryID { get; set; }

		public SSN SSN { get; set; }

		public RoomID RoomID { get; set; }

		public Buffer RoomContentsData { get; set; }
	}
}
