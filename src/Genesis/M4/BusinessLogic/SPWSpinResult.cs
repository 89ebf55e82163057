/*
 * Holds one spin's result for this slot's free-spin feature: its paylines, reel sets and round
 * win. InitSpinResult works out the line-win total, and CheckBonusType reads the reel symbols to
 * classify the bonus.
 */
using System;

namespace Genesis.M4.BusinessLogic
{
	public class SPWSpinResult : SpinResult
	{
		public PaylineData[] LineWins;

		public long BonusSpinNum;
		public Reel[] OriginalReels;
		public Reel[] FinalReels;
		public long TotalWinThisRound;


		public Reel[] ExpandingWilds;

		/// <summary>
		/// Initializes a new instance of the <see cref="Genesis.M4.BusinessLogic.SPWSpinResult"/> class.
		/// </summary>
		public SPWSpinResult ()
		{
		}

		public void InitSpinResult ()
		{
			this.ReelWins = this.LineWins;
			// When LineWins is null, TotalLineWins keeps its earlier value and is still copied
			// into TotalWinThisRound.
			if (LineWins != null)
			{
				this.TotalLineWins = 0;
				for (int i = 0; i < this.LineWins.Length; i++)
				{
					this.TotalLineWins += this.LineWins [i].Prize;
				}
			}
			this.TotalWinThisRound = this.TotalLineWins;

		}

		public bool CheckBonusType ()
		{
			bool bIsExpanding = false;
			byte NoramlWildCount = 0;
			for (int i = 0; i < this.Reels.Length; i++)
			{
				for (int j = 0; j < this.Reels [i].Symbols.Length; j++)
				{
					if (this.Reels [i].Symbols [j].Symbol.Equals ("WILD_Normal"))
					{
						++NoramlWildCount;
					}

					if (this.Reels [i].Symbols [j].Symbol.Equals ("WILD_Triple"))
					{	
						++NoramlWildCount;
					}
					if (this.Reels [i].Symbols [j].Symbol.Equals ("WILD_Double"))
					{	
						++NoramlWildCount;
					}
					if (this.Reels [i].Symbols [j].Symbol.Equals ("WILD_ExtraFG"))
					{	
						++NoramlWildCount;
					}
					if (this.Reels [i].Symbols [j].Symbol.Equals ("WILD_Expanding"))
					{	
						bIsExpanding = true;
					}
				}
			}

			// True only when an expanding wild appears together with at least one normal, triple,
			// double or extra-FG wild; expanding wilds alone give false.
			return (bIsExpanding && NoramlWildCount >= 1) ? true : false;
		}


	}

}
