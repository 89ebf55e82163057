/*
 * InitProperties rebuilds the base SpinSummaries array from the game's own summaries. It gives
 * each non-null entry a retrigger amount of 8 if it caused a retrigger and 0 otherwise. Null
 * entries stay null in the base array, and the base array always gets the same length.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0
{
    public class OrionFreeSpinProperties : FreeSpinProperties
	{
		public OrionSpinSummary[] SpinSummaries;

        public	void	InitProperties()
        {
            base.SpinSummaries = new StandardSpinSummary[SpinSummaries.Length];
            for(int i = 0; i<SpinSummaries.Length; i++)
            {
                if (SpinSummaries[i] != null) 
                {
                    if (SpinSummaries[i].CausedRetrigger)
						SpinSummaries [i].RetriggerAmount = 8;
					else
						SpinSummaries [i].RetriggerAmount = 0;

					if (base.SpinSummaries[i]==null)
						base.SpinSummaries[i] = new StandardSpinSummary();
                    base.SpinSummaries[i] = SpinSummaries[i];
                }
            }
        }
	}
}
