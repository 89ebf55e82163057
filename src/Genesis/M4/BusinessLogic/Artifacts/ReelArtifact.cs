/*
 * Describes one reel by its number, with its positioned symbols. Elements starts as an empty list
 * and the other fields keep their defaults.
 */
using System.Collections.Generic;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class ReelArtifact
	{
		public bool IsIndependant;

		public int Number;

		public int IrregularRows;

		public List<ReelElementArtifact> Elements;

		public ReelArtifact()
		{
			Elements = new List<ReelElementArtifact>();
		}
	}
}
