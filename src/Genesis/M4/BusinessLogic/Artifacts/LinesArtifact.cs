/*
 * Lists payline definitions. This class does not keep NumberOfLines in step with Lines.
 */
using System.Collections.Generic;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class LinesArtifact
	{
		public int NumberOfLines;

		public List<SingleLineArtifact> Lines;
	}
}
