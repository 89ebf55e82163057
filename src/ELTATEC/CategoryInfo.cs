namespace ELTATEC
{
	/// <summary>
	/// One category of a lobby category list answer.
	/// </summary>
	public class CategoryInfo
	{
		public CategoryID CategoryID { get; set; }

		public string Title { get; set; }

		public int MaxUserCount { get; set; }

		public int CurrentUserCount { get; set; }
	}
}
