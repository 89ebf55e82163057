/*
 * Holds a free-spin feature's result: its pre-multiplier total, the multiplier, round summaries
 * and cascade summaries.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0
{
  public class Bit8FeatureProperties : FreeSpinProperties
  {
    public long TotalWonBeforeMultiplier;
    public long Multiplier;
    public Bit8FeatureSummary[] Rounds;
    public CascadeSummary[] CascadeSummaries;
    
  }
}
