/*
 * Spin result that exposes the payline wins as ReelWins and sums their prizes into TotalLineWins.
 */
using Thrift.Protocol;
using UnityEngine;



namespace Genesis.M4.BusinessLogic
{
	public class PBDSpinResult : SpinResult
	{
		public PaylineData[] TxPaylines;
		public Reel[] TxReels;
		public Reel[] FinalReels;
		public void InitSpinResult()
		{
			ReelWins = TxPaylines;
			// With null paylines TotalLineWins keeps whatever value it already had.
			if (TxPaylines != null) {
				TotalLineWins = 0;
				for(int i=0;i<TxPaylines.Length;i++){
					TotalLineWins += TxPaylines[i].Prize;
				}
						
			}

		}
		
	}
}
