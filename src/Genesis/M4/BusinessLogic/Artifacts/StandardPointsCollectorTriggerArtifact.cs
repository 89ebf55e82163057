/*
 * Implements ITrigger for points collection. The trigger type and name are fixed, and the
 * quantity, feature, chance, retrigger, group and id getters return 0 or false. The only
 * configured data are the symbol and its pay table entry.
 */
using System;
using System.Collections.Generic;
using Genesis.M4.BusinessLogic.Utils;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class StandardPointsCollectorTriggerArtifact : ITrigger
	{
		public string Symbol;

		public PayTableEntryArtifact PointCollectionMatrix;

		public bool IsLinePayCollector;

		public StandardPointsCollectorTriggerArtifact()
		{
			PointCollectionMatrix = new PayTableEntryArtifact();
		}

		public string GetSymbol()
		{
			return Symbol;
		}

		public int GetTriggerType()
		{
			return TriggerConstants.POINTS_COLLECTOR;
		}

		public int GetTriggerQuantity()
		{
			return 0;
		}

		public bool GetUseExactTriggerAmount()
		{
			return false;
		}

		public int GetFeatureToTrigger()
		{
			return 0;
		}

		public int GetOneInXChance()
		{
			return 0;
		}

		public int GetRetriggerAmount()
		{
			return 0;
		}

		public Dictionary<string, object> GetCustomTriggerProperties()
		{
			// Returns null rather than a dictionary, unlike StandardTriggerArtifact, so readers of
			// custom properties get null from this trigger.
			return null;
		}

		public string GetTriggerName()
		{
			return GameConstants.POINTS_COLLECTOR;
		}

		public bool IsGroupTrigger()
		{
			return false;
		}

		public int FeatureId()
		{
			return 0;
		}

		public void Verify()
		{
			if (string.IsNullOrEmpty(Symbol) || string.IsNullOrEmpty(PointCollectionMatrix.Symbol))
			{
				throw new GameInitializationException("StandardPointsCollectorTriggerArtifact: Points collection symbol not set");
			}
			// The trigger symbol must equal the pay entry symbol exactly, including case. For
			// example, Symbol "A" with a matrix symbol "a" throws.
			if (!Symbol.Equals(PointCollectionMatrix.Symbol))
			{
				throw new GameInitializationException("StandardPointsCollectorTriggerArtifact: Symbols in pay and symbol do not match!");
			}
		}
	}
}
