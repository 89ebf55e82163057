/*
 * Turns this game's free spin data into the base free spin properties; call InitProperties after
 * the fields are filled. It sets the spin counts from NumberOfSpins. For each non-null summary it
 * copies Retrigger, the round win and the reel wins into the base summary fields, and adds
 * NumberOfSpins to ReTriggerAmount for each retriggering spin. It then stores the summary in the
 * base SpinSummaries array.
 */
using Genesis.M4.BusinessLogic;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I002/FreeSpin Properties")]
    public class LLFreeSpinProperties : FreeSpinProperties
    {
        public long NumberOfSpins;
        /// <summary>
        /// Hides the base SpinSummaries; InitProperties builds the base array from this one.
        /// </summary>
        public LLSpinSummary[] SpinSummaries;

        public void InitProperties()
        {
            FreeSpins = NumberOfSpins;
            ReTriggerAmount = 0;
            FreeSpinsPlayed = NumberOfSpins;

            // The base array has the same length, and entries for null summaries stay null.
            base.SpinSummaries = new StandardSpinSummary[this.SpinSummaries.Length];

            for(int i = 0; i < this.SpinSummaries.Length; i++)
            {
                if(null != SpinSummaries[i])
                {
                    SpinSummaries[i].CausedRetrigger = SpinSummaries[i].Retrigger;
                    // The float to long cast truncates, so a win of 12.9 becomes 12.
                    SpinSummaries[i].TotalWonThisRound = (long)SpinSummaries[i].TotalWinThisRound;
                    if(null != SpinSummaries[i].ReelWins)
                    {
                        SpinSummaries[i].LineWins = new PaylineData[ SpinSummaries[i].ReelWins.Length ];
                        SpinSummaries[i].LineWins = SpinSummaries[i].ReelWins;
                    }
                    if(SpinSummaries[i].Retrigger)
                    {

                        // Each retriggering spin adds a full NumberOfSpins: with 10 spins and two
                        // retriggers, ReTriggerAmount ends at 20.
                        ReTriggerAmount += NumberOfSpins;
                        SpinSummaries[i].RetriggerAmount = NumberOfSpins;
                    }

                    if(base.SpinSummaries[i] == null)
                    {
                        base.SpinSummaries[i] = new StandardSpinSummary();
                    }
                    base.SpinSummaries[i] = SpinSummaries[i];
                }
            }
        }
    }
}
