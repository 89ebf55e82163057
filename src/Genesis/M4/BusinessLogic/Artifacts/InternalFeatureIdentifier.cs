/*
 * Pairs a feature runner name with player choices. The choices list starts empty, so callers can
 * append to it without a null check.
 */
using System.Collections.Generic;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class InternalFeatureIdentifier
	{
		public string FeatureRunner;

		public List<string> PlayerChoices;

		public InternalFeatureIdentifier()
		{
			PlayerChoices = new List<string>();
		}
	}
}
