/*
 * Places one symbol at a position on a reel. ToString shows both values.
 */
namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class ReelElementArtifact
	{
		public int Position;

		public string Symbol;

		public override string ToString()
		{
			return "ReelElementArtifact{Position=" + Position + ", Symbol='" + Symbol + '\'' + '}';
		}
	}
}
