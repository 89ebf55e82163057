/*
 * Describes a feature by number and weight. Flags cover sub-feature choice, spin evaluation
 * override, sequential play, sandboxed evaluation and whole-spin effect, and a list holds the
 * runnable features it plays. The IFeature getters return the fields unchanged. Verify checks the
 * feature's own fields first and then verifies each runner in turn.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Genesis.M4.BusinessLogic.Utils;

using Newtonsoft.Json;
namespace Genesis.M4.BusinessLogic.Artifacts
{
	[DataContract]
	public class StandardFeatureArtifact : IFeature
	{
		[DataMember]
		[JsonProperty("feature_number")]
		public int FeatureNumber;

		[DataMember]
		[JsonProperty("weight")]
		public int Weight;

		[DataMember]
		[JsonProperty("player_chooses_sub_feature")]
		public bool PlayerChoosesSubFeature;

		[DataMember]
		[JsonProperty("override_spin_evaluation")]
		public bool OverrideSpinEvaluation;

		[DataMember]
		[JsonProperty("play_all_in_sequence")]
		public bool PlayAllInSequence;

		[DataMember]
		[JsonProperty("evaluates_in_asandbox")]
		public bool EvaluatesInASandbox;

		[DataMember]
		[JsonProperty("result_affects_entire_spin")]
		public bool ResultAffectsEntireSpin;

		[DataMember]
		[JsonProperty("runners")]
		public List<IRunnableFeature> Runners;

		public StandardFeatureArtifact()
		{
			Runners = new List<IRunnableFeature>();
		}

		public bool FeatureEvaluatesInASandBox()
		{
			return EvaluatesInASandbox;
		}

		public bool FeatureResultAffectsEntireSpin()
		{
			return ResultAffectsEntireSpin;
		}

		public List<IRunnableFeature> GetRunnableFeatures()
		{
			return Runners;
		}

		public void Verify()
		{
			// Fails when the runner list is empty or FeatureNumber is zero or below. For example,
			// FeatureNumber 0 with two runners still throws before any runner is checked.
			if (Runners.Count == 0 || FeatureNumber <= 0)
			{
				throw new GameInitializationException("StandardFeatureArtifact: Nothing to run or Feature num == 0");
			}
			// Each runner's Verify can throw, and the first failure ends the loop.
			foreach (IRunnableFeature runner in Runners)
			{
				runner.Verify();
			}
		}

		public int GetFeatureNumber()
		{
			return FeatureNumber;
		}

		public int GetWeight()
		{
			return Weight;
		}

		public bool GetPlayerChoosesSubFeature()
		{
			return PlayerChoosesSubFeature;
		}

		public bool GetOverrideSpinEvaluation()
		{
			return OverrideSpinEvaluation;
		}

		public bool GetPlayAllInSequence()
		{
			return PlayAllInSequence;
		}
	}
}
