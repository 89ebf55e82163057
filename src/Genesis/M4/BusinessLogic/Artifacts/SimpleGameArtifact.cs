/*
 * Holds a whole game description: identity and version, flags, symbols, config, points settings,
 * reels, lines and features. The constructor creates empty Features and Symbols lists. Every other
 * reference field stays null until it is assigned.
 */
using System.Collections.Generic;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class SimpleGameArtifact
	{
		public int Version;

		public string GenesisId;

		public string Description;

		public int Depth;

		public bool RequiresSigning;

		public bool KeepsState;

		public string GameType;

		public List<string> Symbols;

		public GameConfigArtifact Config;

		public PointsConfig PointsConfig;

		public int NumberOfLines;

		public ReelsArtifact Reels;

		public LinesArtifact Lines;

		public List<SimpleFeatureArtifact> Features;

		public SimpleGameArtifact()
		{
			Features = new List<SimpleFeatureArtifact>();
			Symbols = new List<string>();
		}
	}
}
