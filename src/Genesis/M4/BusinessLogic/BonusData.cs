/*
 * Records one bonus result: type, total win, properties, spin-evaluation override, feature id,
 * playable features, transition event, generated reels and collected points. NestedBonuses can
 * hold further BonusData, nested to any depth.
 */
using System.Collections.Generic;

using Genesis.M4.BusinessLogic.Artifacts;
using Genesis.M4.BusinessLogic.Utils;
namespace Genesis.M4.BusinessLogic
{
	public class BonusData
	{
		public string BonusType;

		public long TotalBonusWin;

		public GenDynamicObject Properties;

		public bool OverrideSpinEvaluation;

		public BonusData[] NestedBonuses;

		public int FeatureId;

		public PlayableFeatureContainer PlayableFeatures;

		public GameTransitionMessage TransitionEvent;

		public Reel[] ReelsGeneratedInBonusRun;

		public List<PointsCollectedData> PointsCollected;
	}
}
