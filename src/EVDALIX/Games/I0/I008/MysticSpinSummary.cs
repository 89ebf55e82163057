namespace EVDALIX.Games.I0.I008
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Genesis.M4.BusinessLogic;

    using Thrift.Protocol;

    using UnityEngine;

    /// <summary>The summary of mystic spin.</summary>
    public class MysticSpinSummary : StandardSpinSummary
    {
        /// <summary>The target symbol for subsitution.</summary>
        public string Symbol;

        /// <summary>The sticky wilds.</summary>
        public Reel[] StickyWilds;

        /// <summary>The symbols need to substitute.</summary>
        public Reel[] SymbolsToSub;

        /// <summary>The wilds for this run.</summary>
        public Reel[] WildsThisRun;

        /// <summary>The locked symbols.</summary>
        public List<LockedSymbol> lockedSymbols;

        /// <summary>Fills the locked symbols.</summary>
        public void FillLockedSymbols()
        {
            // Keyed by cell so each cell locks at most once, and a wild takes priority over a
            // substitution.
            Dictionary<int, LockedSymbol> locks = new Dictionary<int, LockedSymbol>();
            string newline = Environment.NewLine;
            string debugOutput = SpinNumber + ": win: " + TotalWonThisRound + newline;
            for (int c = 0; c < Reels.Length; c ++)
            {
                Reel origin = Reels[c];
                // SymbolsToSub must have at least as many reels as Reels, with matching row
                // counts.
                Reel after = SymbolsToSub[c];
                for (int r = 0; r < origin.Symbols.Length; r ++)
                {
                    // Example: with 3 rows, reel position 2 and symbol index 1 give key 2*3+1 = 7.
                    int key = origin.Position * origin.Symbols.Length + (int)origin.Symbols[r].Index;
                    if (!locks.ContainsKey(key))
                    {
                        // Wild matching ignores case; "*" in the substitute reel means the cell
                        // stays unlocked.
                        if (origin.Symbols[r].Symbol.ToLower() == "wild")
                        {
                            locks.Add(key, new LockedSymbol(origin.Symbols[r].Symbol, origin.Position, (int)origin.Symbols[r].Index));
                            debugOutput += " [ " + origin.Symbols[r].Symbol + " @ " + c + ":" + r + "]";
                        }
                        else if (after.Symbols[r].Symbol != "*")
                        {
                            // The locked row comes from the substitute reel's own index, not the
                            // original's.
                            locks.Add(key, new LockedSymbol(after.Symbols[r].Symbol, origin.Position, (int)after.Symbols[r].Index));
                            debugOutput += " [ " + origin.Symbols[r].Symbol + "=>" + after.Symbols[r].Symbol + " @ " + c + ":" + r + "]";
                        }
                    }
                }
            }
            // debugOutput is built but never used; lock order follows the dictionary's
            // enumeration.
            this.lockedSymbols = new List<LockedSymbol>(locks.Values.ToArray());
        }
    }

    /// <summary>Locked the symbol.</summary>
    public class LockedSymbol
    {
        /// <summary>The symbol name.</summary>
        public string Symbol;

        /// <summary>The column for symbol.</summary>
        public int Column;

        /// <summary>The row for symbol.</summary>
        public int Row;

        /// <summary>Initializes a new instance of the <see cref="EVDALIX.Games.I0.I008.LockedSymbol"/> class.</summary>
        /// <param name="symbol">Symbol name.</param>
        /// <param name="column">Column index.</param>
        /// <param name="row">Row index.</param>
        public LockedSymbol(string symbol, int column, int row)
        {
            this.Symbol = symbol;
            this.Column = column;
            this.Row = row;
        }
    }
}
