/*
 * Holds a user's numeric id and email address.
 */
namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class UserArtifact
	{
		public int Id;

		public string Email;
	}
}
