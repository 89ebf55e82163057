/*
 * Converts the game's own free spin summaries into the standard summaries held by the inherited
 * free spin properties, and prints them for debugging. InitProperties must run after SpinSummaries
 * is filled: each summary first works out its locked symbols, then its reels, wins, retrigger
 * data, spin number and round total are copied into a new standard summary at the same index.
 */
namespace EVDALIX.Games.I0.I008
{
    using System;

    using Genesis.M4.BusinessLogic;

    using Thrift.Protocol;

    using UnityEngine;

    /// <summary>Free spin properties.</summary>
    public class MysticFreeSpinProperties : FreeSpinProperties
    {
        /// <summary>Spin summaries.</summary>
        public MysticSpinSummary[] SpinSummaries;

        /// <summary>Inits the properties.</summary>
        public void InitProperties()
        {
            // Unqualified SpinSummaries means this class's MysticSpinSummary array, while
            // base.SpinSummaries is the inherited StandardSpinSummary array; a null or empty array
            // leaves the inherited one untouched.
            if (null != this.SpinSummaries)
            {
                if (this.SpinSummaries.Length > 0)
                {
                    // The base array is rebuilt at the same length on each call, so a null entry
                    // stays null at its index: three summaries with the middle one null give base
                    // entries 0 and 2 filled and entry 1 null.
                    base.SpinSummaries = new StandardSpinSummary[this.SpinSummaries.Length];
                    for(int i = 0; i < this.SpinSummaries.Length; i++)
                    {
                        if (this.SpinSummaries[i] != null)
                        {
                            // Each call of InitProperties therefore also refreshes the locked
                            // symbol list of every non-null summary.
                            SpinSummaries[i].FillLockedSymbols();
                            if (null == base.SpinSummaries[i])
                            {
                                base.SpinSummaries[i] = new StandardSpinSummary();
                                base.SpinSummaries[i].Reels = new Reel[SpinSummaries[i].Reels.Length];
                                // Array assignment copies the reference, so the standard summary
                                // shares its reels with the source summary; line wins and scatter
                                // wins are shared the same way.
                                base.SpinSummaries[i].Reels = SpinSummaries[i].Reels;
                                base.SpinSummaries[i].LineWins = new PaylineData[SpinSummaries[i].LineWins.Length];
                                base.SpinSummaries[i].LineWins = SpinSummaries[i].LineWins;
                                base.SpinSummaries[i].ScatterWins = new ScatterWin[SpinSummaries[i].ScatterWins.Length];
                                base.SpinSummaries[i].ScatterWins = SpinSummaries[i].ScatterWins;
                                base.SpinSummaries[i].CausedRetrigger = SpinSummaries[i].CausedRetrigger;
                                base.SpinSummaries[i].RetriggerAmount = SpinSummaries[i].RetriggerAmount;
                                base.SpinSummaries[i].SpinNumber = SpinSummaries[i].SpinNumber;
                                base.SpinSummaries[i].TotalWonThisRound = SpinSummaries[i].TotalWonThisRound;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>Prints in an easy to read way.</summary>
        /// <returns>The string value containing all members and values.</returns>
        public override string ToString()
        {
            string output = "[ MysticFreeSpinProperties " + Environment.NewLine;
            foreach (MysticSpinSummary spinSummary in SpinSummaries)
            {
                // A null element joins as an empty string, giving a line with only a tab.
                output += "\t" + spinSummary + Environment.NewLine;
            }
            return output + "]";
        }
    }
}
