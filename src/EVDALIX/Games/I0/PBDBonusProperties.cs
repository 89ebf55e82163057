/*
 * Bonus-round result data that, once its arrays are filled, sums the payline prizes and the float
 * prize entries into two long totals.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;
using Genesis;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Server;


namespace EVDALIX.Games.I0
{
	public class PBDBonusProperties : FreeSpinProperties
	{
		public long TotalZombiePrize;
		public PaylineData[] TxPaylines;
		public Reel[] TxReels;
		public Reel[] FinalReels;
		public float[] ZombieHeadPrizes;
		public long TotalLineWins;
		public long TotalBonusWins;
		/// <summary>
		/// Both totals are reset first, so repeated calls do not accumulate; a null or empty array
		/// leaves its total at zero.
		/// </summary>
		public void InitProperties()
		{	
			TotalLineWins = 0;
			if( TxPaylines != null && TxPaylines.Length > 0)
			{
				for( int i = 0; i < TxPaylines.Length; ++i )
				{
					TotalLineWins += TxPaylines[i].Prize;
				}
			}	
			TotalBonusWins = 0;
			if( ZombieHeadPrizes != null && ZombieHeadPrizes.Length > 0)
			{
				for( int i = 0; i < ZombieHeadPrizes.Length ; ++i )
				{
					// Each float is truncated toward zero before adding, so 2.9 adds 2.
					TotalBonusWins += (long)ZombieHeadPrizes[i];
				}
				
			}	
		}
	}
}
