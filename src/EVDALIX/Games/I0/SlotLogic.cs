namespace EVDALIX.Games.I0
{
	using EVDALIX.UI;
	using System.Collections.Generic;
	using System.Reflection;
	using Genesis.M4.BusinessLogic.Artifacts;
	using UnityEngine;
	using EVDALIX.Popup;
	using Genesis.Presentation.Wincycle.BigWin;


	/*
	 * this MonoBehaviour is for a machine logic.
	 * you can inherit this and override below methods to implement your own logic
	 * 
	 * NOTE: this MonoBehavior should be attached as a child to SlotMachine GameObject
	 */
	[AddComponentMenu("EVDALIX/SLOTS/I0/I000/Logic")]
	public class SlotLogic : UIBaseLayout<SlotLogic>
	{

		#region delay timing data struct processed by logic
		/// <summary>
		/// The order must match winDelayForDisplay and BigWinRatios indexes. Max is a count, not a
		/// tier.
		/// </summary>
		public enum WinTableIndex
		{
			BigWin,
			SuperWin,
			MegaWin,
			Max
		};
		#endregion


		#region public variables
		
		[System.Serializable]
		public class PayInfo
		{
			public PayTableEntryArtifact[] entries;
		}
		#endregion



		#region protected variables

		[SerializeField]
		protected List<int> winDelayForDisplay;                              // "high value delay" and "super value delay" and "mega value delay" for each game; e.g. [0] = 2, [1] = 7, [2] = 12
		
		#endregion


		#region callbacks

		public System.Action< PayInfo > ActionUpdatePayTable;

		#endregion

		#region private variables
		// Pay Table
		private PayInfo	m_oPayTable;
		// settings for default value & max val verification
		private List<int> m_lnValidBets;	// Contains valid Bet per line options.
		private int	 m_nDefaultBet;
		private E_GameType  m_eCurrentGameType;
		private int m_nLines;
		private int m_nRowCount;
		private int m_nReelCount;
		#endregion
		
		//*******************************************************************

		#region property util

		public E_GameType CurrentGameType
		{
			get { return m_eCurrentGameType; }
			set { m_eCurrentGameType = value; }
		}

		public int	RowCount
		{
			get{
				return m_nRowCount;
			}
			set
			{
				m_nRowCount = value;
			}
		}
		
		public int	ReelCount
		{
			get{
				return m_nReelCount;
			}
			set
			{
				m_nReelCount = value;
			}
		}

		public int DefaultBet
		{
			get{
				return m_nDefaultBet;
			}
			set
			{
				m_nDefaultBet = value;
			}
		}

		public List<int> ValidBets
		{
			set{
				m_lnValidBets = value;
			}
			get{
				return m_lnValidBets;
			}
		}

		public PayInfo PayTable
		{
			get
			{
				return m_oPayTable;
			}
			set
			{
				m_oPayTable = value;
				if(this.ActionUpdatePayTable != null)
					this.ActionUpdatePayTable(value);
			}
		}
			

		////////////////////////////////////////////////////////////////////////////////////////////


		public void UpdatePayTable(PayInfo table)
		{
			PayTable = table;
		}

		#endregion

		#region util

		private SlotMachine Machine
		{
			get { return (UIBaseLayout<GameMain>.Instance as SlotMachine); }
		}
		
		// number of active lines
		public int	LineCount
		{
			get
			{
				return m_nLines;
			}	
			set
			{
				m_nLines = value;
			}
		}
		// these two methods return MAXIMUM AMOUNT OF MONEY they can get betted by player
		// two different method needed because winline and allwins games have different way 
		// to calcuate type of things
		public int	MaxBetMoneyPerLine
		{
			get
			{
				// Assumes ValidBets is sorted ascending, so the last entry is the largest. Null or
				// empty gives 0.
				if ( this.ValidBets == null || this.ValidBets.Count == 0 )
					return 0;
				
				return this.ValidBets[ this.ValidBets.Count - 1 ];
			}
		}
		
		public int	MaxBetMoney
		{		
			get
			{
				switch ( CurrentGameType )
				{
				// Line games multiply, e.g. a max bet of 50 per line on 20 lines gives 1000.
				case E_GameType.eLine:     return MaxBetMoneyPerLine * this.MaxBetLineCount;
				// All-pays games use the largest valid bet as the whole bet. This line indexes the
				// list with no null or empty check.
				case E_GameType.eAllPays:  return m_lnValidBets [ m_lnValidBets.Count - 1 ] ;
				default: return 0;
				}
			}	
		}

		// this should return maximum number of line 
		// player can placed a bet
		public int	MaxBetLineCount{
			get{
				return LineCount;
			}
		}
		
		// next line count to bet on; wraps around to 1 after the maximum
		public int NextBetLineCount( int count )
		{
			// Wraps forward, e.g. with 20 lines, 20 goes to 1.
			return ( count + 1 > this.LineCount ) ? 1 : ( count + 1 );
		}
		
		// this would return previous bet and is exactly opposite to above
		public int PrevBetLineCount( int count )
		{
			// Wraps back, e.g. 1 goes to LineCount.
			return ( count - 1 < 1 ) ? this.LineCount : ( count - 1 );
		}
		//
		
		// get bet money for the next step at the same parameter --- this depends on the validbet table
		public int NextBetMoneyPerLine( int betMoney )
		{
			if ( this.ValidBets == null )
			{
				this.Warning( MethodBase.GetCurrentMethod().Name + " > Invalid bets -- can't increase bet" );
				return 0;
			}
			
			for ( int i = 0; i < this.ValidBets.Count; i++ )
			if ( this.ValidBets[ i ] == betMoney )
			{
				// Steps to the next valid bet and wraps from the last entry to the first. A bet
				// not in the list gives 0.
				return ( ( i + 1 ) >= this.ValidBets.Count ) ? this.ValidBets[ 0 ] : this.ValidBets[ i + 1 ];
			}

			return 0;
		}
		
		// get previous bet money for the same parameter --- this depends on the validbet table
		public int PrevBetMoneyPerLine( int betMoney )
		{
			if ( this.ValidBets == null )
			{
				this.Warning( MethodBase.GetCurrentMethod().Name + " > Invalid bets -- can't decrease bet" );
				return 0;
			}
			
			for ( int i = 0; i < this.ValidBets.Count; i++ )
			if ( this.ValidBets[ i ] == betMoney )
			{
				// Steps to the previous valid bet and wraps from the first entry to the last. A
				// bet not in the list gives 0.
				return ( ( i - 1 ) < 0 ) ? this.ValidBets[ this.ValidBets.Count - 1 ] : this.ValidBets[ i - 1 ];
			}
			
			return 0;
		}
		
		//
		// following methods return whether player won a bigwin, superwin, and megawin
		public bool IsBigWin( long totalBetMoney, long reward )
		{
			// A bet of 100 with a reward of 1500 gives a ratio of 15. A zero bet gives Infinity,
			// which counts as a win, or NaN if the reward is also 0, which does not. The
			// comparison is strict.
			float ratio = (float)reward / (float)totalBetMoney;
			return ( ratio > BigWinController.BigWinRatios [ 0 ] ) ;
		}
		
		public bool IsSuperWin( long totalBetMoney, long reward )
		{
			float ratio = (float)reward / (float)totalBetMoney;
			return ( ratio > BigWinController.BigWinRatios [ 1 ]);
		}
		
		public bool IsMegaWin( long totalBetMoney, long reward )
		{
			float ratio = (float)reward / (float)totalBetMoney;
			return ( ratio > BigWinController.BigWinRatios [ 2 ] );
		}

		// WinTableIndex 를 winDelayForDisplay로 변환하여 반환
		public int WinDelayForDisplay( WinTableIndex index )
		{
			// An index beyond the configured list gives a delay of 0.
			if ( this.winDelayForDisplay != null && winDelayForDisplay.Count > (int)index )
				return this.winDelayForDisplay[ (int)index ];
			
			return 0;
		}


		/////////////////////////////////////////////////////////////////////////////////////////////
		#endregion

	
	}
}
