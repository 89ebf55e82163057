/*
 * Turns the deserialized derived spin summaries into the base class's StandardSpinSummary array
 * and carries locked symbols across spins. Each summary receives the symbols locked by all earlier
 * summaries, and its newly locked ones are appended, so locks build up in spin order.
 */
using Genesis.M4.BusinessLogic;
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.Games.I0.I014
{
	public class BSDFreeSpinProperties : FreeSpinProperties
	{
		public BSDSpinSummary[] SpinSummaries;
		// constructor for serializer
		public BSDFreeSpinProperties() { }

		public void InitProperties()
		{
			if (SpinSummaries != null && SpinSummaries.Length > 0)
			{
				base.SpinSummaries = new StandardSpinSummary[this.SpinSummaries.Length];
				var lockedSymbols = new List<LockedSymbol>();
				for(var i = 0; i < this.SpinSummaries.Length; i++)
				{
					// Null summaries are skipped, and their base slot stays null.
					if(SpinSummaries[i] == null)
					{
						continue;
					}
					
					lockedSymbols.AddRange(SpinSummaries[i].FillLockedSymbols(lockedSymbols));
					
					// The base array is freshly allocated above, so this holds for every non-null
					// entry. The reel and win arrays end up shared by reference with the derived
					// summary rather than copied.
					if (base.SpinSummaries[i] == null)
					{
						base.SpinSummaries[i] = new StandardSpinSummary();
						base.SpinSummaries[i].Reels = new Reel[SpinSummaries[i].Reels.Length];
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
