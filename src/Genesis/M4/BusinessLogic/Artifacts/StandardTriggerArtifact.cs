/*
 * Implements ITrigger from serialized fields. ScatterType is reported as the trigger type, and the
 * name is fixed to GameConstants.STANDARD. The group and feature id getters return false and 0,
 * and custom properties live in a dictionary. ConditionalWinThreshold is serialized but has no
 * ITrigger getter here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Genesis.M4.BusinessLogic.Utils;
using Newtonsoft.Json;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	[DataContract]
	public class StandardTriggerArtifact : ITrigger
	{
		[DataMember]
		[JsonProperty("symbol")]
		public string Symbol;

		[DataMember]
		[JsonProperty("scatter_type")]
		public int ScatterType;

		[DataMember]
		[JsonProperty("trigger_quantity")]
		public int TriggerQuantity;

		[DataMember]
		[JsonProperty("use_exact_trigger_amount")]
		public bool UseExactTriggerAmount;

		[DataMember]
		[JsonProperty("feature_to_trigger")]
		public int FeatureToTrigger;

		[DataMember]
		[JsonProperty("one_in_xchange")]
		public int OneInXChance;

		[DataMember]
		[JsonProperty("conditional_win_threshold")]
		public int ConditionalWinThreshold;

		[DataMember]
		[JsonProperty("retrigger_amount")]
		public int RetriggerAmount;

		/// <summary>
		/// Not a DataMember, so data contract serialization leaves it out. It starts empty and is
		/// returned by reference, so callers' changes stay on this trigger.
		/// </summary>
		protected Dictionary<string, object> _customProps;

		public StandardTriggerArtifact()
		{
			_customProps = new Dictionary<string, object>();
		}

		public string GetSymbol()
		{
			return Symbol;
		}

		public int GetTriggerType()
		{
			return ScatterType;
		}

		public int GetTriggerQuantity()
		{
			return TriggerQuantity;
		}

		public bool GetUseExactTriggerAmount()
		{
			return UseExactTriggerAmount;
		}

		public int GetRetriggerAmount()
		{
			return RetriggerAmount;
		}

		public int GetFeatureToTrigger()
		{
			return FeatureToTrigger;
		}

		public int GetOneInXChance()
		{
			return OneInXChance;
		}

		public string GetTriggerName()
		{
			return GameConstants.STANDARD;
		}

		/// <summary>
		/// Performs no checks, so any field values pass.
		/// </summary>
		public void Verify()
		{
		}

		public bool IsGroupTrigger()
		{
			return false;
		}

		public int FeatureId()
		{
			return 0;
		}

		public Dictionary<string, object> GetCustomTriggerProperties()
		{
			return _customProps;
		}
	}
}
