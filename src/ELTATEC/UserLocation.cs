namespace ELTATEC
{
	/// <summary>
	/// A user's place on the server: category, kind of place and room.
	/// </summary>
	public class UserLocation
	{
		public CategoryID CategoryID { get; set; }

		public UserLocationType Type { get; set; }

		public RoomID RoomID { get; set; }
	}
}
