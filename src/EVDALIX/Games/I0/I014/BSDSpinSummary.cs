/*
 * Extends a standard spin summary with per-reel wild and substitution data, and works out which
 * positions become locked on this spin.
 */
using Genesis.M4.BusinessLogic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVDALIX.Games.I0.I014
{
	public class BSDSpinSummary : StandardSpinSummary
	{
		public string Symbol;
		public Reel[] StickyWilds;
		public Reel[] SymbolsToSub;
		public Reel[] WildsThisRun;
		public List<LockedSymbol> lockedSymbols;

		/// <summary>
		/// Fills the locked symbols.
		/// </summary>
		/// <returns>The locked symbols.</returns>
		/// <param name="alreadyLockedSymbols">Already locked symbols.</param>
		public List<LockedSymbol> FillLockedSymbols(List<LockedSymbol> alreadyLockedSymbols)
		{
			// Locks from earlier spins are keyed Column * 4 + Row. Positions on this spin are
			// keyed reel.Position times the reel's symbol count plus the symbol Index, so the two
			// keys agree only for four-symbol reels: Position 2 and Index 1 give 9, which matches
			// Column 2, Row 1.
			var nextLockedSymbols = new Dictionary<int, LockedSymbol>();
			var alreadyLockedSymbolsMap = new Dictionary<int,LockedSymbol>();
			foreach(var lk in alreadyLockedSymbols )
			{
				alreadyLockedSymbolsMap.Add( ( lk.Column * 4 ) + lk.Row, lk );
			}
			var eol = System.Environment.NewLine;
			var output = SpinNumber + ": win: " + this.TotalWonThisRound + eol;
			// SymbolsToSub and WildsThisRun are indexed by the same reel and symbol positions as
			// Reels, so each must be at least as long.
			for (var i = 0; i < Reels.Length; i++)
			{
				var reel = Reels[i];
				var wildReelToSub = SymbolsToSub[i];
				for(var j = 0; j < reel.Symbols.Length; j++)
				{
					var index = (reel.Position * reel.Symbols.Length) + (int)reel.Symbols[j].Index;
					if(alreadyLockedSymbolsMap.ContainsKey((int)index))
					{
						continue;
					}
					// A wild on this run locks the reel's own symbol; otherwise any substitute
					// other than * is locked in its place.
					if(WildsThisRun[i].Symbols[j].Symbol == "WILD") 
					{
						nextLockedSymbols.Add (index, new LockedSymbol(reel.Symbols [j].Symbol, reel.Position, (int)reel.Symbols [j].Index));
						output += " [ "+reel.Symbols [j].Symbol+" @ "+i+":"+j+"]";
					}
					else if(wildReelToSub.Symbols[j].Symbol != "*")
					{
						nextLockedSymbols.Add (index, new LockedSymbol(wildReelToSub.Symbols [j].Symbol, reel.Position, (int)wildReelToSub.Symbols [j].Index));
						output += " [ "+reel.Symbols [j].Symbol + "=>" + wildReelToSub.Symbols [j].Symbol +" @ "+i+":"+j+"]";
					}
				}
			}
			// Only positions newly locked on this spin are stored and returned, because already
			// locked ones were skipped above.
			lockedSymbols = new List<LockedSymbol>(nextLockedSymbols.Values.ToArray());
			return lockedSymbols;
		}
	}
}
