/*
 * Holds plain feature settings that name runnable features by string. RunnableFeatures starts as
 * an empty list.
 */
using System.Collections.Generic;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class SimpleFeatureArtifact
	{
		public int FeatureNumber;

		public int Weight;

		public bool PlayerChoosesSubFeature;

		public bool OverrideSpinEvaluation;

		public bool PlayAllInSequence;

		public List<string> RunnableFeatures;

		public SimpleFeatureArtifact()
		{
			RunnableFeatures = new List<string>();
		}
	}
}
