/*
 * Builds the bonus feature's free-spin data from the raw spin results. InitSpinResult totals each
 * result's line wins. InitProperties then reads the entry result at index 0 to decide whether
 * wilds expand, and copies each later result into an SPWSpinSummary. It stores the same summary
 * objects in the base class's array. SPWSpinSummary relabels plain WILD symbols so later code can
 * tell expanding wilds from normal ones.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0
{
	public class SPWFreeSpinProperties : FreeSpinProperties
	{
		public bool bIsFreeSpinIsExpanding;

		public long TotalBonusWin = 0;



		/// <summary>
		/// SpinRsult 
		/// Result 1~10 : For bonus game
		/// Result 0 : For Entering Bonus substitude Fool spin
		/// </summary>
		public SPWSpinResult[] SpinResult;
		public SPWSpinSummary[] SpinSummaries;
		public long TotalBonusSpins = 0;

		public SPWFreeSpinProperties ()
		{

		}

		public void InitSpinResult ()
		{
			// SpinResult and each of its elements must be non-null here.
			for (int i = 0; i < this.SpinResult.Length; i++)
			{
				this.SpinResult [i].InitSpinResult ();
			}

		}


		public void InitProperties ()
		{
			this.FreeSpins = TotalBonusSpins;
			// With zero or fewer bonus spins, only FreeSpins is set and both summary arrays keep
			// whatever they held.
			if (TotalBonusSpins > 0)
			{
				bIsFreeSpinIsExpanding = SpinResult [0].CheckBonusType ();
				SpinSummaries= new SPWSpinSummary[TotalBonusSpins];
				base.SpinSummaries = new StandardSpinSummary[TotalBonusSpins];
				for (int i = 0; i < this.SpinSummaries.Length; i++)
				{
					// Summary i comes from SpinResult[i + 1], so SpinResult needs TotalBonusSpins
					// + 1 entries; with 3 spins, summaries 0 to 2 read results 1 to 3.
					SPWSpinResult _result = SpinResult [i + 1];
					SpinSummaries [i] = new SPWSpinSummary ();
					SpinSummaries [i].BonusSpinNum = SpinSummaries [i].SpinNumber = _result.BonusSpinNum;
					// Reels, OriginalReels and the result's OriginalReels are one array, so the
					// WILD renaming in SetReelWildInfo shows through all three.
					SpinSummaries [i].OriginalReels = SpinSummaries [i].Reels = _result.OriginalReels;
					SpinSummaries [i].FinalReels = _result.FinalReels;
					SpinSummaries [i].LineWins = _result.LineWins;
					SpinSummaries [i].ScatterWins = _result.ScatterWins;
					SpinSummaries [i].TotalWinThisRound = SpinSummaries [i].TotalWonThisRound = _result.TotalWinThisRound;
					SpinSummaries [i].ExpandingWilds = _result.ExpandingWilds;
					SpinSummaries [i].SetReelWildInfo (bIsFreeSpinIsExpanding);
					base.SpinSummaries [i] = SpinSummaries [i];
				}
			}

		}
	}

	public class SPWSpinSummary : StandardSpinSummary
	{
		public long BonusSpinNum;

		public Reel[] OriginalReels;
		public Reel[] FinalReels;

		public float TotalWinThisRound;

		public Reel[] ExpandingWilds;

		public SPWSpinSummary ()
		{
		}

		/// <summary>
		/// Every WILD in both reel sets becomes WILD_Expanding or WILD_Normal; symbols that were
		/// already renamed no longer match and are left alone.
		/// </summary>
		public void SetReelWildInfo (bool bIsFreeSpinIsExpanding)
		{
			int i = 0; 
			int j = 0;
			for (i = 0; i < OriginalReels.Length; i++) {
				for (j = 0; j < OriginalReels [i].Symbols.Length; j++) {
					if (OriginalReels [i].Symbols [j].Symbol.Equals ("WILD")) {
						if (bIsFreeSpinIsExpanding) {
							OriginalReels [i].Symbols [j].Symbol = "WILD_Expanding";
						}
						else {
							OriginalReels [i].Symbols [j].Symbol = "WILD_Normal";
						}
					}
				}

			}

			for (i = 0; i < FinalReels.Length; i++) {
				for (j = 0; j < FinalReels [i].Symbols.Length; j++) {
					if (FinalReels [i].Symbols [j].Symbol.Equals ("WILD")) {
						if (bIsFreeSpinIsExpanding) {
							FinalReels [i].Symbols [j].Symbol = "WILD_Expanding";
						}
						else {
							FinalReels [i].Symbols [j].Symbol = "WILD_Normal";
						}
					}
				}

			}
		}
	}

}
