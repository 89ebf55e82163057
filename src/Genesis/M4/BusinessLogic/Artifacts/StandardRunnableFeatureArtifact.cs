/*
 * Describes a runnable feature built from one component, with a points symbol, weight, play order,
 * continuation flag, runner id and points rules, all serialized under snake_case JSON names. Most
 * IRunnableFeature and IPointsCollector members return fields directly. GetFriendlyIdentifier
 * builds a fallback name from component ids, and GetExternallyIdentifiableChoice gathers the
 * components' behaviour choices. Verify requires exactly one component before verifying it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Genesis.M4.BusinessLogic.Utils;
using Newtonsoft.Json;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	[DataContract]
	public class StandardRunnableFeatureArtifact : IPointsCollector, IRunnableFeature
	{
		[DataMember]
		[JsonProperty("components")]
		public List<IRunnableComponent> Components;

		[DataMember]
		[JsonProperty("points_symbol")]
		public string PointsSymbol;

		[DataMember]
		[JsonProperty("weight")]
		public int Weight;

		[DataMember]
		[JsonProperty("play_order")]
		public int PlayOrder;

		[DataMember]
		[JsonProperty("continue_to_next")]
		public bool ContinueToNext;

		[DataMember]
		[JsonProperty("friendly_identifier")]
		public string FriendlyIdentifier;

		[DataMember]
		[JsonProperty("runner_id")]
		public string RunnerId;

		[DataMember]
		[JsonProperty("points_required")]
		public int pointsRequired;

		[DataMember]
		[JsonProperty("remove_points_after_running")]
		public bool removePointsAfterRunning;

		[DataMember]
		[JsonProperty("use_exact_points")]
		public bool useExactPoints;

		public StandardRunnableFeatureArtifact()
		{
			Components = new List<IRunnableComponent>();
		}

		public int GetWeight()
		{
			return Weight;
		}

		public int GetPlayOrder()
		{
			return PlayOrder;
		}

		public bool UseExactPoints()
		{
			return useExactPoints;
		}

		public bool GetContinueToNext()
		{
			return ContinueToNext;
		}

		public string GetFriendlyIdentifier()
		{
			// When FriendlyIdentifier is null or empty, the name is built from the components. For
			// example, ids "A" and "B" give "+A:B:", and components with empty ids are skipped. If
			// there are no components, the original null or empty value comes back unchanged.
			string result = FriendlyIdentifier;
			if (string.IsNullOrEmpty(FriendlyIdentifier))
			{
				if (Components.Count != 0)
				{
					result += "+";
				}
				foreach (IRunnableComponent runnableComponent in Components)
				{
					string componentId = runnableComponent.GetComponentId();
					if (!string.IsNullOrEmpty(componentId))
					{
						result = result + runnableComponent.GetComponentId() + ":";
					}
				}
			}
			return result;
		}

		public string GetRunnableIdentifier()
		{
			return RunnerId;
		}

		public int PointsRequired()
		{
			return pointsRequired;
		}

		public bool RemovePointsAfterRunning()
		{
			return removePointsAfterRunning;
		}

		public string GetPointSymbol()
		{
			return PointsSymbol;
		}

		public void SetPointSymbol(string symbol)
		{
			Verifier.StringIsNullOrEmpty(symbol);
			PointsSymbol = symbol;
		}

		public IExternalRunnableFeature GetExternalRunner()
		{
			// Returns null, whereas RunnableFeaturePlaceholderArtifact returns itself here.
			return null;
		}

		public InternalFeatureIdentifier GetExternallyIdentifiableChoice()
		{
			InternalFeatureIdentifier internalFeatureIdentifier = new InternalFeatureIdentifier();
			// Uses the FriendlyIdentifier field as stored, not the composed GetFriendlyIdentifier
			// value, so this can be null.
			internalFeatureIdentifier.FeatureRunner = FriendlyIdentifier;
			foreach (IRunnableComponent component in Components)
			{
				List<string> behaviourChoices = component.GetBehaviourChoices();
				// Skips null or empty choice lists. The remaining lists append their choices in
				// component order.
				if (behaviourChoices != null && behaviourChoices.Count > 0)
				{
					internalFeatureIdentifier.PlayerChoices.AddRange(behaviourChoices);
				}
			}
			return internalFeatureIdentifier;
		}

		public List<IRunnableComponent> RunnableComponents()
		{
			return Components;
		}

		public void Verify()
		{
			// Throws both for zero components and for two or more.
			if (Components.Count != 1)
			{
				throw new GameInitializationException("StandardRunnableFeatureArtifact: Standard runner can have only runnable component!");
			}
			foreach (IRunnableComponent component in Components)
			{
				component.Verify();
			}
		}
	}
}
