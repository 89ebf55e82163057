/*
 * Describes the reel grid's size and flags. Reels is null until it is assigned.
 */
using System.Collections.Generic;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class ReelsArtifact
	{
		public int Rows;

		public int Columns;

		public bool HasCompositeSymbols;

		public bool IrregularReels;

		public List<ReelArtifact> Reels;
	}
}
